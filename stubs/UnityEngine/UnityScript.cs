// Stand-in for the UnityScript runtime (UnityScript.Lang): its JavaScript-like Array and parseInt.
namespace UnityScript.Lang
{
    public class Array
    {
        List<object> items = new List<object>();

        public Array() { }
        public Array(int length) => items.AddRange(new object[length]);

        public int Count => items.Count;

        public object this[int index]
        {
            get => items[index];
            set
            {
                while (items.Count <= index) items.Add(null);
                items[index] = value;
            }
        }

        public void Sort(Comparison<string> comparer) => items.Sort((a, b) => comparer((string)a, (string)b));
        public void reverse() => items.Reverse();
        public static implicit operator Array(string[] values) => new Array { items = new List<object>(values) };
        public override string ToString() => string.Join(",", items);
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) => int.Parse(value);
    }
}
