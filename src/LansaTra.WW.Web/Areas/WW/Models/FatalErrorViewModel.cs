/*
 * Carries the screen name, title and list of entity errors that the fatal-error view shows when a
 * page fails to load.
 */
using Sage.CA.SBS.ERP.Sage300.Common.Models;
using System.Collections.Generic;

namespace LansaTra.WW.Web.Areas.WW.Models
{
    /// <summary>
    /// Fatal error view driven model.
    /// </summary>
    public class FatalErrorViewModel
    {
        /// <summary>
        /// Name of the screen with fatal error error.
        /// </summary>
        public string ScreenName { get; set; }

        /// <summary>
        /// Title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// List of error.
        /// </summary>
        public List<EntityError> Errors { get; set; }

        /// <summary>
        /// Class constructor
        /// </summary>
        public FatalErrorViewModel()
        {
            // Errors starts empty, never null, so a view can loop over it safely without a check.
            Errors = new List<EntityError>();
        }
    }
}
