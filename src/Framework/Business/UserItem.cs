using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Business
{
    /// <summary>
    /// User
    /// </summary>
    public class UserItem : IEntityItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserItem"/> class.
        /// </summary>
        public UserItem(int id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Entity type
        /// </summary>
        public EntityType EntityType => EntityType.User;

        /// <summary>
        /// User id
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// User name
        /// </summary>
        public string Name { get; set; }
    }
}
