namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// A custom attribute used to override the min value of a float field.
    /// </summary>
    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        /// <summary>
        /// Lower bound for the decorated float field.
        /// </summary>
        public MinAttribute(float min)
        {
            this.min = min;
        }
    }
}
