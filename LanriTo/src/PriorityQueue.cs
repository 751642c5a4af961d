using System.Collections.Generic;


namespace LanriTo
{
    /// <summary>
    /// A SIMPLE Implementation of a Priority Queue FIFO
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PriorityQueue<T>
    {
        /// <summary>
        /// Index 0 is the highest priority; Dequeue scans the list from the start.
        /// </summary>
        private List<Queue<T>> myQueues;
        /// <summary>
        /// The default is 2 levels, used by the parameterless constructor and when PriorityCount is
        /// 0.
        /// </summary>
        private ushort myPriorityCount = 2;
        /// <summary>
        /// Runs the PriorityQueue Constructor
        /// </summary>
        /// <param name="PriorityCount">The amount of priorities(Queues) to use</param>
        public PriorityQueue(ushort PriorityCount)
        {
            // A count of 0 would leave no queues, so it falls back to the default of 2.
            if (PriorityCount > 0)
                myPriorityCount = PriorityCount;
            myQueues = new List<Queue<T>>();
            for (ushort i = 0; i < myPriorityCount; i++)
            {
                myQueues.Add(new Queue<T>());
            }
        }
        /// <summary>
        /// Constructs the PriorityQueue with a default initalizer
        /// </summary>
        public PriorityQueue()
        {
            myQueues = new List<Queue<T>>();
            for (ushort i = 0; i < myPriorityCount; i++)
            {
                myQueues.Add(new Queue<T>());
            }
        }
        /// <summary>
        /// Adds an item to the front of a queue
        /// </summary>
        /// <param name="item">The object to be added</param>
        public void Enqueue(T item)
        {
            // Plain Enqueue always uses priority 0, the highest, and adds the item at the back of
            // that queue.
            if (myQueues.Count > 0)
                myQueues[0].Enqueue(item);
        }
        /// <summary>
        /// Adds an item to the front of a queue with a specific priority
        /// </summary>
        /// <param name="item">The object to be added</param>
        /// <param name="Priority">The priority to add the object to</param>
        public void Enqueue(T item, ushort Priority)
        {
            // A priority outside the range is dropped silently, with no error.
            if (myQueues.Count > Priority)
                myQueues[Priority].Enqueue(item);
        }
        /// <summary>
        /// Adds an item to the front of the 0 priority queue, and bumps the other items up
        /// </summary>
        /// <param name="Item">The object to be added</param>
        public void EnqueueFirst(T Item)
        {
            if (myQueues.Count > 0)
            {
                // Queue has no push-front, so the queue is copied, cleared, and refilled with the
                // new item first; this costs O(n) per call.
                T[] myTempArray = myQueues[0].ToArray();
                myQueues[0].Clear();
                myQueues[0].Enqueue(Item);
                foreach (T item in myTempArray)
                    myQueues[0].Enqueue(item);
            }
        }
        /// <summary>
        /// Adds an item to the front of a queue with a specific priority, and bumps the other items up
        /// </summary>
        /// <param name="Item">The object to be added</param>
        /// <param name="Priority">The priority to add this object to</param>
        public void EnqueueFirst(T Item, ushort Priority)
        {
            // An out-of-range priority is ignored, the same as in Enqueue.
            if (myQueues.Count > Priority)
            {
                T[] myTempArray = myQueues[Priority].ToArray();
                myQueues[Priority].Clear();
                myQueues[Priority].Enqueue(Item);
                foreach (T item in myTempArray)
                    myQueues[Priority].Enqueue(item);
            }
        }
        /// <summary>
        /// Takes the first item from the queue with the highest priority (Lowest number)
        /// </summary>
        /// <returns>The object dequeued</returns>
        public T Dequeue()
        {
            // Lower-numbered queues are always drained first, so a steady stream into priority 0
            // starves the later levels.
            foreach (Queue<T> queue in myQueues)
            {
                if (queue.Count > 0)
                {
                    return queue.Dequeue();
                }
            }
            // An empty queue returns default(T), which can't be told apart from a stored null or
            // 0.
            return default(T);
        }
        /// <summary>
        /// Takes the first item from the queue with a specific priority
        /// </summary>
        /// <param name="Priority">The priority to take from</param>
        /// <returns>The object dequeued</returns>
        public T Dequeue(ushort Priority)
        {
            // Unlike Dequeue(), a valid but empty priority throws InvalidOperationException from
            // Queue.Dequeue; default is returned only when the priority is out of range.
            if (myQueues.Count > Priority)
                return myQueues[Priority].Dequeue();
            return default(T);
        }
        /// <summary>
        /// Clears every queue of their items
        /// </summary>
        public void Clear()
        {
            foreach (Queue<T> item in myQueues)
                item.Clear();
        }
        /// <summary>
        /// Clears a queue of a specific priority of its items
        /// </summary>
        /// <param name="Priority">The priority of the queue to clear</param>
        public void Clear(ushort Priority)
        {
            if (myQueues.Count > Priority)
                myQueues[Priority].Clear();
        }
        /// <summary>
        /// The count of all items inside the PriorityQueue
        /// </summary>
        public int Count
        {
            get
            {
                // The total is summed on every read, so each access costs time in proportion to
                // the number of priority levels.
                int total = 0;
                foreach (Queue<T> item in myQueues)
                    total += item.Count;
                return total;
            }
        }
        /// <summary>
        /// The count of items in a queue of a specific priority
        /// </summary>
        /// <param name="Priority">The priority queue to take a count from</param>
        /// <returns>The count of the queue if valid otherwise 0</returns>
        public int QueueCount(ushort Priority)
        {
            // An out-of-range priority reports 0 instead of throwing.
            if (myQueues.Count > Priority)
                return myQueues[Priority].Count;
            return 0;
        }

    }

}
