/*
 * Gives each subclass T one shared instance. Awake registers the component being created. If none
 * is registered, Instance creates a GameObject named after T and adds that component.
 */
using UnityEngine;

namespace YFFrame
{
    //单例组件，没有时新建一个
    public class UnitySingleton<T> : MonoBehaviour where T : MonoBehaviour, new()
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }

        protected void Awake()
        {
            instance = this as T;
        }
    }
}
