// Stands in for Java.Lang.Reflect: only imported by the app (MainActivity), nothing of it is called.
namespace Java.Lang.Reflect
{
    public class Method : Java.Lang.Object
    {
    }
}
