using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Access.Cache
{
    /// <summary>
    /// Users of the cache
    /// </summary>
    public class UserDB
    {
        private readonly UserItem currentUser;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDB"/> class.
        /// </summary>
        public UserDB(UserItem currentUser)
        {
            this.currentUser = currentUser;
        }

        /// <summary>
        /// Logged-in user
        /// </summary>
        public UserItem CurrentUser()
        {
            return currentUser;
        }
    }
}
