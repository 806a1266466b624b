// Stands in for Java.Util: IEnumeration, and an Enumeration over a .NET sequence.
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Util
{
    public interface IEnumeration : IJavaObject
    {
        bool HasMoreElements { get; }
        Java.Lang.Object NextElement();
    }

    class Enumeration : Java.Lang.Object, IEnumeration
    {
        readonly IEnumerator<Java.Lang.Object> items;
        bool more;

        internal Enumeration(IEnumerable<Java.Lang.Object> source)
        {
            items = source.GetEnumerator();
            more = items.MoveNext();
        }

        public bool HasMoreElements => more;

        public Java.Lang.Object NextElement()
        {
            var item = more ? items.Current : throw new System.InvalidOperationException("no more elements");
            more = items.MoveNext();
            return item;
        }
    }
}
