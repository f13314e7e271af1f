/*
 * Passes items between threads: Enqueue adds an item and wakes one waiting reader, and Dequeue
 * blocks on the shared lock until an item exists.
 */
using System.Collections.Generic;
using System.Threading;

namespace Globals
{
    /// <summary>
    /// Thread-safe queue whose Dequeue waits until an item arrives.
    /// </summary>
    public class MessageQueue<T>
    {
        private readonly Queue<T> _items = new Queue<T>();

        public void Enqueue(T item)
        {
            lock (_items)
            {
                _items.Enqueue(item);
                Monitor.Pulse(_items);
            }
        }

        public T Dequeue()
        {
            lock (_items)
            {
                // The count is rechecked after waking because another reader may take the item
                // first.
                while (_items.Count == 0)
                {
                    Monitor.Wait(_items);
                }
                return _items.Dequeue();
            }
        }
    }
}
