namespace Resources.Resources
{
    /// <summary>
    /// Names of the data files under Resources.
    /// </summary>
    public static class ResourcePaths
    {
        public const string Translations = "Translations";
        public const string Classes = "Classes";
        public const string Items = "Items";
        public const string Skills = "Skills";
    }
}
