using UnityEngine;

/// <summary>
/// Attach this script as a parent to a material on a GameObject 
/// to override the materials render queue from the shader. See: 
/// http://docs.unity3d.com/Documentation/Manual/SL-SubshaderTags.html
/// </summary>
[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    protected void Awake()
    {
        // Unity's materials property hands back per-renderer copies, so other objects sharing the
        // material keep the shader's queue.
        var mat = GetComponent<Renderer>().materials;
        // Extra materials keep their shader queue; extra queue entries are ignored.
        for (var i = 0; i < mat.Length && i < m_queues.Length; ++i)
        {
            mat[i].renderQueue = m_queues[i];
        }
    }

    [SerializeField]
    protected int[] m_queues = new int[] { 3000 };

}
