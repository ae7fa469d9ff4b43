/*
 * Gives each type T one lazily created instance per closed generic type, built on first access
 * under a double-checked lock. The new() constraint means T has a public parameterless
 * constructor, so other code can still create more.
 */
namespace ZALRIZA
{
    /// <summary>
    /// 单例基类
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static readonly object syslock = new object();

        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syslock)
                    {
                        // The second check stops a thread that waited on the lock from replacing
                        // the instance another thread just created.
                        if (_instance == null)
                        {
                            _instance = new T();
                        }
                    }
                }

                return _instance;
            }
        }
    }
}
