using System;

namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model
{
    /// <summary>
    /// Provides access to the distribution environment variables.
    /// </summary>
    public class DsUser : IDsUser
    {
        #region Fields
        private readonly String _userName;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets the value of the DSUSER environment variable.
        /// </summary>
        public String UserName
        {
            get
            {
                return this._userName;
            }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Initializes this <see cref="DsUser"/> with the specified <paramref name="userName"/>.
        /// </summary>
        /// <param name="userName">The value of the DSUSER environment variable.</param>
        public DsUser(String userName)
        {
            // Null is rejected, so UserName is never null; an empty string is still accepted.
            if (userName == null)
                throw new ArgumentNullException("userName");

            this._userName = userName;
        }
        #endregion Constructors
    }
}
