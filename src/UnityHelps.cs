/*
 * Static helpers for finding a descendant by name, getting or replacing a component on it, and
 * attaching a child under a parent with a reset local transform. FindTheChild is the base for the
 * other finders, which return default when it finds nothing.
 */
using UnityEngine;

public class UnityHelps : MonoBehaviour
{

    #region Transform查找子节点

    /// <summary>
    /// 查找子对象
    /// </summary>
    /// <param name="goParent"></param>
    /// <param name="chiildName"></param>
    /// <returns></returns>
    public static Transform FindTheChild(GameObject goParent, string chiildName)
    {
        // Transform.Find checks direct children first. Only on a miss does the loop search each
        // child's subtree in order and return the first match, so a name in an earlier child's
        // subtree wins. Null means no descendant has that name.
        Transform searchTrans = goParent.transform.Find(chiildName);
        if (null == searchTrans)
        {
            foreach (Transform trans in goParent.transform)
            {
                searchTrans = FindTheChild(trans.gameObject, chiildName);
                if (null != searchTrans)
                {
                    return searchTrans;
                }
            }
        }
        return searchTrans;
    }

    #endregion

    #region 得到子节点身上的脚本

    /// <summary>
    /// 获得子对象身上的脚本
    /// </summary>
    /// <param name="goParent"></param>
    /// <param name="ChildName"></param>
    /// <returns></returns>
    public static T GetTheChildScripts<T>(GameObject goParent, string ChildName)
    {
        Transform searchTrans = FindTheChild(goParent, ChildName);
        if (null != searchTrans)
        {
            return searchTrans.gameObject.GetComponent<T>();
        }
        return default(T);
    }

    #endregion

    #region 可以查找对象并且添加脚本


    /// <summary>
    /// 查找子节点并添加脚本
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="goParent"></param>
    /// <param name="childName"></param>
    /// <returns></returns>
    public static T AddChildComponent<T>(GameObject goParent, string childName) where T : Component
    {
        Transform searchTrans = FindTheChild(goParent, childName);
        if (null != searchTrans)
        {
            // Existing T components are removed before a fresh one is added; Destroy takes effect
            // at the end of the frame.
            T[] component = searchTrans.GetComponents<T>();
            for (int i = 0; i < component.Length; i++)
            {
                if (null != component[i])
                {
                    Destroy(component[i]);
                }
            }
            return searchTrans.gameObject.AddComponent<T>();
        }
        return default(T);
    }
    #endregion


    #region 添加子节点

    /// <summary>
    /// 添加子节点
    /// </summary>
    /// <param name="Parent"></param>
    /// <param name="child"></param>
    public static void AddChildToParent(Transform Parent, Transform child)
    {
        // Passing false keeps the local values rather than the world position. Position, scale and
        // rotation are then reset so the child sits at the parent's origin.
        child.SetParent(Parent, false);
        child.localPosition = Vector3.zero;
        child.localScale = Vector3.one;
        child.localEulerAngles = Vector3.zero;
    }

    #endregion
}
