using System.Collections.Generic;
using System.Linq;

namespace valvivex.CareMap.Core
{
    internal class CareMQ
    {
        private static volatile CareMQ _current;
        private static readonly object SyncRoot = new object();
        private readonly object _lockObject = new object();
        private readonly Queue<QueueElement> _responsesToSend = new Queue<QueueElement>();

        private CareMQ()
        {
        }

        public static CareMQ Current
        {
            get
            {
                if (_current == null)
                {
                    lock (SyncRoot)
                    {
                        if (_current == null)
                            _current = new CareMQ();
                    }
                }

                return _current;
            }
        }


        public void Enqueue(QueueElement message)
        {
            try
            {
                lock (_lockObject)
                {
                    _responsesToSend.Enqueue(message);
                }
            }
            catch
            {
            }
        }

        public QueueElement Dequeue()
        {
            lock (_lockObject)
            {
                if (Count() > 0)
                {
                    return _responsesToSend.Dequeue();
                }
            }
            return new QueueElement();
        }

        public int Count()
        {
            return _responsesToSend.Count();
        }
    }
}
