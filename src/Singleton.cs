/*
 * Generic MonoBehaviour singleton base: Instance returns the registered object, else one found in
 * the scene, else a new GameObject carrying T.
 */
using UnityEngine;

/// <summary>
/// 單例類
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> : MonoBehaviour where T : Component
{
    private static T _Instance;

    public static T Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(T)) as T;

                //Does it exist?
                if (_Instance == null)
                {
                    _Instance = new GameObject().AddComponent(typeof(T)) as T;
                }
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Every instance survives scene loads; the first to wake claims the slot, and any later one
    /// destroys its own GameObject.
    /// </summary>
    public virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);

        //首先繫嗅類中的Instance是否未初始化
        if (_Instance == null)
        {
            _Instance = this as T;
        }
        //如果是則刪除自身
        else
        {
            Destroy(gameObject);
        }
    }
}
