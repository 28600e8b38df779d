namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Property Attribute used to group trackball UI.
    /// </summary>
    public sealed class TrackballGroupAttribute : PropertyAttribute
    {
        /// <summary>
        /// Create a new instance of <see cref="TrackballGroupAttribute"/> for use in group scenarios.
        /// </summary>
        public TrackballGroupAttribute()
        {
        }
    }
}
