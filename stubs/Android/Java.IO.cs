// Stands in for Java.IO: File, a path on the device's storage.
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname.Length > 1 ? pathname.TrimEnd('/') : pathname;
        }

        public File(File parent, string child) : this(parent.Path + "/" + child)
        {
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public override string ToString() => Path;
    }
}
