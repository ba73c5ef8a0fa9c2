// Stand-in: a small working replacement for the one Boo runtime call the scripts make
// (characterMover reads its untyped groundedOverride through it); Boo.Lang is not served by NuGet.
namespace Boo.Lang.Runtime;

public static class RuntimeServices
{
    // Boo's truth test of an untyped value: a bool is itself, null is false, any other object is true.
    public static bool ToBool(object value) => value is bool b ? b : value != null;
}
