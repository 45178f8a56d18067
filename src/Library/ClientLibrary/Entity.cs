using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Library.ClientLibrary
{
    /// <summary>
    /// Entity helpers
    /// </summary>
    public static class Entity
    {
        /// <summary>
        /// Name of the entity type in the current language
        /// </summary>
        /// <param name="type">The entity type.</param>
        /// <param name="lowerCase">True gives it in lower case.</param>
        /// <param name="plural">True gives the plural.</param>
        public static string GetEntityName(EntityType type, bool lowerCase, bool plural)
        {
            string name = LanguageService.GetString(plural ? $"Entity.{type}.Plural" : $"Entity.{type}");
            return lowerCase ? name.ToLower() : name;
        }
    }
}
