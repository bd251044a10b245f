/*
 * Property attribute with no data of its own, used as a marker.
 */
namespace UnityEngine.PostProcessing
{
    public sealed class TrackballGroupAttribute : PropertyAttribute {}
}
