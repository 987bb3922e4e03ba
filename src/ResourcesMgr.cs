/*
 * Lazily created MonoBehaviour singleton that clones GameObject assets obtained from LoadResource,
 * passing isCatch through to it.
 */
using System.Collections;
using UnityEngine;

public partial class ResourcesMgr :MonoBehaviour
{
    //单例
    private static ResourcesMgr _Instance;

    //资源Hashtable
    private Hashtable ht;

    /// <summary>
    /// The first call creates a GameObject named "_ResourceMgr". Adding the component runs Awake,
    /// which creates the Hashtable.
    /// </summary>
    public static ResourcesMgr GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new GameObject("_ResourceMgr").AddComponent<ResourcesMgr>();
        }
        return _Instance;
    }

    void Awake()
    {
        ht = new Hashtable();
    }
    public GameObject LoadAsset(string path, bool isCatch = false)
    {
        GameObject go = GameObject.Instantiate(LoadResource<GameObject>(path, isCatch));
        if (go == null)
        {
            Debug.LogError(this.GetType() + "/LoadAsset()/克隆资源不成功，请检查。 path=" + path);
        }
        return go;
    }
}
