/*
 * Wraps ReaderWriterLockSlim entry and exit in a disposable token for using blocks. If the calling
 * thread already holds what it asks for, no lock is taken and the token releases nothing, so
 * nested blocks work without lock recursion. A write request made while holding only the read lock
 * drops the read lock and takes the write lock. On disposal it gives the write lock back and
 * re-enters the read lock.
 */
using System;
using System.Threading;

namespace Melvator.DrasaVio.Util
{
    public class Locker : IDisposable
    {
        private enum Operation { None, Read, Write };
        private Operation _op;
        private ReaderWriterLockSlim _lock;
        private bool _droppedRead;

        private Locker() { }

        public static Locker ReadLock(ReaderWriterLockSlim lockObject)
        {
            Locker l = new Locker();
            l._lock = lockObject;
            if (lockObject.IsWriteLockHeld || lockObject.IsReadLockHeld)
            {
                l._op = Operation.None;
            }
            else
            {
                l._op = Operation.Read;
                lockObject.EnterReadLock();
            }
            return l;
        }

        public static Locker WriteLock(ReaderWriterLockSlim lockObject)
        {
            Locker l = new Locker();
            l._lock = lockObject;
            if (lockObject.IsWriteLockHeld)
            {
                l._op = Operation.None;
            }
            else
            {
                // ReaderWriterLockSlim refuses to enter the write lock while the same thread holds
                // the read lock, so the read lock is released first. State read before this call
                // may have changed by the time the write lock is held.
                if (lockObject.IsReadLockHeld)
                {
                    l._droppedRead = true;
                    lockObject.ExitReadLock();
                }
                l._op = Operation.Write;
                lockObject.EnterWriteLock();
            }
            return l;
        }

        private void Finish()
        {
            switch (_op)
            {
                case Operation.Read:
                    {
                        _lock.ExitReadLock();
                        break;
                    }
                case Operation.Write:
                    {
                        _lock.ExitWriteLock();
                        if (_droppedRead)
                        {
                            _lock.EnterReadLock();
                        }
                        break;
                    }
            }
            // Clearing the state makes a repeated Finish a no-op.
            _lock = null;
            _op = Operation.None;
        }

        public virtual void Dispose()
        {
            Finish();
            GC.SuppressFinalize(this);
        }

        ~Locker()
        {
            Finish();
        }
    }
}
