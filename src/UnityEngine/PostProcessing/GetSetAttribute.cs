namespace UnityEngine.PostProcessing {

    /// <summary>
    /// Property Attribute used to set GetSet properties to dirty.
    /// </summary>
    public sealed class GetSetAttribute : PropertyAttribute {

        /// <summary>
        /// Name of the GetSet property.
        /// </summary>
        public readonly string name;

        /// <summary>
        /// Is the property dirty.
        /// </summary>
        public bool dirty;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetSetAttribute"/> class.
        /// </summary>
        /// <param name="name">Name.</param>
        public GetSetAttribute(string name) {
            // Only name is set here. dirty starts false and is a public field for other code to
            // change.
            this.name = name;
        }
    }
}
