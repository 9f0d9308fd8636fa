namespace FullSerializer {
    /// <summary>
    /// How are fields and properties serialized by default?
    /// </summary>
    public enum fsMemberSerialization {
        /// <summary>
        /// Fields and properties must have the [fsProperty] annotation
        /// attribute in order to be serialized. Otherwise, they are ignored.
        /// </summary>
        OptIn,

        /// <summary>
        /// All fields and auto-properties are serialized. If an individual
        /// field/property should be ignored, use the [fsIgnore] annotation.
        /// </summary>
        OptOut,

        /// <summary>
        /// All public fields and auto-properties are serialized. Note that
        /// the [fsProperty] and [fsIgnore] annotations still are used to
        /// control serialization behavior.
        /// </summary>
        Default
    }
}
