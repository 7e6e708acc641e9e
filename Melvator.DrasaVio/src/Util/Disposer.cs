/*
 * Collects objects so they can be cleaned up together. On disposal each IDisposable is disposed
 * and each array has its elements reset with Array.Clear, so a byte[] becomes all zeros. An
 * exception from one item is swallowed so the rest are still processed. The list is then set to
 * null, so a second Dispose does nothing.
 */
using System;
using System.Collections.Generic;

namespace Melvator.DrasaVio.Util
{
    public sealed class Disposer : IDisposable
    {
        private List<Object> junkHeap = new List<object>();

        /// <summary>
        /// Null is ignored; the lock keeps Toss and Dispose from touching the list at the same
        /// time.
        /// </summary>
        public void Toss(Object junk)
        {
            if (junk != null)
            {
                lock (this) { junkHeap.Add(junk); }
            }
        }

        void IDisposable.Dispose()
        {
            lock (this)
            {
                if (junkHeap != null)
                {
                    try
                    {
                        foreach (Object junk in junkHeap)
                        {
                            try
                            {
                                if (junk != null)
                                {
                                    if (junk is IDisposable)
                                        ((IDisposable)junk).Dispose();
                                    else if (junk is Array)
                                    {
                                        Array array = (Array)junk;
                                        Array.Clear(array, 0, array.Length);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    finally { junkHeap = null; }
                }
            }
        }
    }
}
