/*
 * Keeps a LIFO pool of SocketAsyncEventArgs objects for reuse: Push and Pop lock the underlying
 * stack, and the constructor's capacity only sizes its initial allocation.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System;

// 用栈创建的Socket对象池
namespace CybeRa.common
{
    public class SocketAsyncEventArgsPool
    {
        Stack<SocketAsyncEventArgs> m_pool;
        public SocketAsyncEventArgsPool(int capacity)
        {
            m_pool = new Stack<SocketAsyncEventArgs>(capacity);
        }

        public void Push(SocketAsyncEventArgs item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("Items added to a SocketAsyncEventArgsPool cannot be null");
            }

            lock (m_pool)
            {
                m_pool.Push(item);
            }
        }

        public SocketAsyncEventArgs Pop()
        {
            // An empty pool makes Stack.Pop throw InvalidOperationException rather than return
            // null; Count is read without the lock.
            lock (m_pool)
            {
                return m_pool.Pop();
            }
        }

        public int Count
        {
            get
            {
                return m_pool.Count;
            }
        }
    }
}
