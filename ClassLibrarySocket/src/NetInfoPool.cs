/*
 * Keeps reusable NetInfo objects on a stack guarded by a lock, so the receive path can avoid
 * allocating one per message. Push clears every string field to empty before storing an object, so
 * a popped object carries no values from its last use. Pop on an empty pool throws
 * InvalidOperationException, so callers check Count first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using CommonClassLib;

namespace ClassLibrarySocket
{
    public class NetInfoPool
    {
        private Stack<NetInfo> m_pool;

        public NetInfoPool(int count)
        {
            m_pool = new Stack<NetInfo>(count);
        }

        public void Push(NetInfo item)
        {
            if (item == null)
            { throw new ArgumentNullException("Items added to a NetInfo cannot be null"); }
            lock (m_pool)
            {
                item.infoT = "";
                item.accountNo = "";
                item.code = "";
                item.errorCode = "";
                item.exchangeCode = "";
                item.localSystemCode = "";
                item.systemCode = "";
                item.todayCanUse = "";
                m_pool.Push(item);
            }
        }
        public NetInfo Pop()
        {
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
