using UnityEngine;

public partial class ResourcesMgr
{
    /// <summary>
    /// Loads a resource; with isCatch the asset is kept in ht and later calls return the same one.
    /// </summary>
    public T LoadResource<T>(string path, bool isCatch) where T : UnityEngine.Object
    {
        if (ht.Contains(path))
        {
            return ht[path] as T;
        }
        T TResource = Resources.Load<T>(path);
        if (TResource == null)
        {
            Debug.LogError(GetType() + "/LoadResource()/提取的资源找不到，请检查。 path=" + path);
        }
        else if (isCatch)
        {
            ht.Add(path, TResource);
        }
        return TResource;
    }
}
