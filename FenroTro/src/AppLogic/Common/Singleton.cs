/*
 * Generic lazy singleton base. The first read of Instance creates T through Activator with a
 * nonpublic constructor allowed. The lock and the second null check ensure that concurrent first
 * reads end up sharing one object.
 */
using System;

namespace FenroTro.AppLogic.Common
{
    public abstract class Singleton<T> where T : class
    {
        private static volatile T _instance;
        private static readonly object _sync_obj = new object();
        private static bool _not_recreate = false;
        public static T Instance
        {
            get
            {
                // Once SetNotRecreate has run on an instance of T, Instance returns null for that
                // T from then on, although the created object is still held.
                if (_not_recreate)
                {// 다른 인스턴스가 다시 생성 되지 않도록 방지한다.
                    return null;
                }

                if (null == _instance)
                {// 처음 생성해야함
                    CreateInstance();
                }
                return _instance;
            }
        }

        private static void CreateInstance()
        {
            lock (_sync_obj)
            {
                if (null == _instance)
                {
                    _instance = (T)Activator.CreateInstance(typeof(T), true);
                }
            }
        }

        /// <summary>
        /// This ignores the not-recreate flag, so it can return true while Instance returns null.
        /// </summary>
        public static bool IsCreated()
        {
            if (null == _instance)
            {
                return false;
            }
            return true;
        }

        protected void SetNotRecreate()
        {
            _not_recreate = true;
        }
    }
}
