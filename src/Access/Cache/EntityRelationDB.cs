using System.Collections.Generic;
using System.Linq;

using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Access.Cache
{
    /// <summary>
    /// Entities of the cache and who owns them
    /// </summary>
    public class EntityRelationDB
    {
        private readonly IList<UserItem> users;
        private readonly IList<EntityItem> entities;
        private readonly UserItem currentUser;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityRelationDB"/> class.
        /// </summary>
        public EntityRelationDB(IList<UserItem> users, IList<EntityItem> entities, UserItem currentUser)
        {
            this.users = users;
            this.entities = entities;
            this.currentUser = currentUser;
        }

        /// <summary>
        /// True when the logged-in user owns the entity
        /// </summary>
        public bool IfOwnEntity(EntityType type, int id)
        {
            return entities.Any(entity => entity.EntityType == type && entity.Id == id && entity.OwnerId == currentUser.Id);
        }

        /// <summary>
        /// Entities of the type that the user sees: the contacts and companies that the user owns,
        /// all categories and projects, all users
        /// </summary>
        public IList<IEntityItem> GetEntities(EntityType type, UserItem user)
        {
            if (type == EntityType.User)
                return users.ToList<IEntityItem>();

            bool owned = type == EntityType.Contact || type == EntityType.Company;
            return entities.Where(entity => entity.EntityType == type && (!owned || entity.OwnerId == user.Id)).ToList<IEntityItem>();
        }
    }
}
