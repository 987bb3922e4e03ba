using System.Collections;
using UnityEngine;

/// <summary>
/// A flying effect on the level board: the prefab at prefabPath (Art/AE/CardAE or Art/AE/LpAE) is
/// put under UILevel's Effect node, flies from one board position to another and is removed.
/// </summary>
public class EffectsAE {
    /// <summary>
    /// from and to are positions on the board, as the cards' Pos. value is the count the effect
    /// was sent for; the plain trail does not show it. The flight runs as a coroutine on the
    /// effect's own TrailOrer, so it ends with the effect when the level is left.
    /// </summary>
    public void Play(string prefabPath, Vector3 from, float seconds, Vector3 to, float value) {
        Transform effect = UnityHelps.FindTheChild(
            GameObject.FindGameObjectWithTag(Const.SYS_TAG_CANVAS), Const.SYS_NODE_Effect);
        GameObject ae = ResourcesMgr.GetInstance().LoadAsset(prefabPath, true);
        UnityHelps.AddChildToParent(effect, ae.transform);
        ae.transform.localPosition = from;
        ae.GetComponent<TrailOrer>().StartCoroutine(Fly(ae, from, seconds, to));
    }

    IEnumerator Fly(GameObject ae, Vector3 from, float seconds, Vector3 to) {
        float time = 0f;
        while (time < seconds) {
            yield return null;
            time += Time.deltaTime;
            ae.transform.localPosition = Vector3.Lerp(from, to, time / seconds);
        }
        GameObject.Destroy(ae);
    }
}
