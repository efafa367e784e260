/*
 * Holds one mutable value so several holders can share and replace it by reference.
 */
namespace SELVEREN.Common
{
    public class Box<T>
    {
        public Box(T value)
        {
            Item = value;
        }

        public T Item { get; set; }
    }
}
