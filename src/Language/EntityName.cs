/*
 * Exposes the singular and plural name of each entity type as properties that call GetEntityName
 * on every read, so each read follows the latest ChangeLanguage.
 */
using PELDEBEX.ServerCluster.Object;

using static PELDEBEX.Library.ClientLibrary.Entity;

namespace PELDEBEX.Client.Language
{
    /// <summary>
    /// Names of the entity types in the current language
    /// </summary>
    public static class EntityName
    {
        /// <summary>
        /// Looks up the key "Entity.Contact" in the current culture, with the case kept as stored.
        /// </summary>
        public static string Contact => GetEntityName(EntityType.Contact, false, false);
        public static string Company => GetEntityName(EntityType.Company, false, false);
        public static string Category => GetEntityName(EntityType.Category, false, false);
        public static string Project => GetEntityName(EntityType.Project, false, false);
        public static string User => GetEntityName(EntityType.User, false, false);
        /// <summary>
        /// Plural names use the key with ".Plural" appended, such as "Entity.Contact.Plural".
        /// </summary>
        public static string ContactPlural => GetEntityName(EntityType.Contact, false, true);
        public static string CompanyPlural => GetEntityName(EntityType.Company, false, true);
        public static string CategoryPlural => GetEntityName(EntityType.Category, false, true);
        public static string ProjectPlural => GetEntityName(EntityType.Project, false, true);
        public static string UserPlural => GetEntityName(EntityType.User, false, true);
    }
}
