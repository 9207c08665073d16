/*
 * Namespaces of the Sage 300 Web framework that the module imports without using a type of them:
 * each holds one marker, so that the imports resolve.
 */
namespace Sage.CA.SBS.ERP.Sage300.Common.Extensions { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Websvcclient { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Interfaces.QueryDefinition { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Models.Attributes { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Models.Bootstrap { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Models.Portal { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Models.Resources { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Models.Reporting { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Models.Util { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Models.Views { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Resources.Localization { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Utilities.Extensions { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Utilities.Utilities { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Web.Helpers.Translation { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Common.Web.Services.Interfaces { internal class Marker { } }
namespace Sage.CA.SBS.ERP.Sage300.Core.Web { internal class Marker { } }
