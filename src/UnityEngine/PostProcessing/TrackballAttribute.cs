namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Property Attribute used to alter the drag UI.
    /// </summary>
    public sealed class TrackballAttribute : PropertyAttribute
    {
        /// <summary>
        /// Mode of the trackball.
        /// </summary>
        public readonly string method;

        /// <summary>
        /// Create new instance of <see cref="TrackballAttribute"/> class.
        /// </summary>
        /// <param name="method">Mode of the trackball.</param>
        public TrackballAttribute(string method)
        {
            // Stored as given. Nothing here checks that it refers to an existing method.
            this.method = method;
        }
    }
}
