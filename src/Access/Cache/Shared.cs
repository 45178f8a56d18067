/*
 * Loads the cached XML file of users and entities into the two stores that the client reads.
 * Reload parses the users, picks the logged-in user, builds the entities with optional owner and
 * parent ids, links each parent, and only then replaces UserDB and EntityRelationDB. Until Reload
 * has run once, both properties are null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Cache
{
    /// <summary>
    /// Client cache of the server's users and entities
    /// </summary>
    public static class Shared
    {
        /// <summary>
        /// File that the cache loads from; Data/Cache.xml beside the program unless set
        /// </summary>
        public static string FileName { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Cache.xml");

        /// <summary>
        /// Users
        /// </summary>
        public static UserDB UserDB { get; private set; }

        /// <summary>
        /// Entities and who owns them
        /// </summary>
        public static EntityRelationDB EntityRelationDB { get; private set; }

        /// <summary>
        /// Reads the file anew
        /// </summary>
        public static void Reload()
        {
            XElement root = XElement.Load(FileName);
            List<UserItem> users = root.Elements("user")
                .Select(user => new UserItem((int)user.Attribute("id"), (string)user.Attribute("name")))
                .ToList();
            // Throws when the root lacks currentUser or when not exactly one user has that id.
            UserItem currentUser = users.Single(user => user.Id == (int)root.Attribute("currentUser"));

            // Each parent id is kept beside its item because a parent may come later in the file,
            // so linking must wait until every entity exists.
            List<(EntityItem item, int? parentId)> entities = root.Elements("entity")
                .Select(entity => (new EntityItem(
                    (EntityType)Enum.Parse(typeof(EntityType), (string)entity.Attribute("type")),
                    (int)entity.Attribute("id"),
                    (string)entity.Attribute("name"),
                    (int?)entity.Attribute("owner")), (int?)entity.Attribute("parent")))
                .ToList();
            // A parent must match type and id, so project parent 3 links to project 3, never
            // category 3; a missing or duplicate match throws.
            foreach ((EntityItem item, int? parentId) in entities.Where(entity => entity.parentId != null))
                item.Parent = entities.Single(parent => parent.item.EntityType == item.EntityType && parent.item.Id == parentId).item;

            // Both stores are replaced only after parsing succeeds, so a failed reload leaves the
            // previous ones in place.
            UserDB = new UserDB(currentUser);
            EntityRelationDB = new EntityRelationDB(users, entities.Select(entity => entity.item).ToList(), currentUser);
        }
    }
}
