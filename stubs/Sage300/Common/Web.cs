/*
 * Stand-in for the Sage 300 Web framework's MVC layer (Sage.CA.SBS.ERP.Sage300.Common.Web.*): view
 * models, the JSON result, the controller bases that build the Context from the route and resolve the
 * screen's service through Unity, and the HTML helpers the views call (plain HTML with Knockout
 * data-bind attributes).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Microsoft.Practices.Unity;
using Newtonsoft.Json;
using Sage.CA.SBS.ERP.Sage300.Common.Exceptions;
using Sage.CA.SBS.ERP.Sage300.Common.Interfaces.Service;
using Sage.CA.SBS.ERP.Sage300.Common.Models;

namespace Sage.CA.SBS.ERP.Sage300.Common.Web
{
    public class ViewModelBase<T> where T : ModelBase, new()
    {
        public T Data { get; set; }
        public UserMessage UserMessage { get; set; }
        public UserAccess UserAccess { get; set; }
    }

    /// <summary>Writes its data as JSON with Json.NET.</summary>
    public class JsonNetResult : ActionResult
    {
        public object Data { get; set; }

        public override void ExecuteResult(ControllerContext context)
        {
            var response = context.HttpContext.Response;
            response.ContentType = "application/json";
            response.Write(JsonConvert.SerializeObject(Data));
        }
    }

    /// <summary>A screen's controller: its Context comes from the route's tenantAlias and session.</summary>
    public abstract class MultitenantControllerBase<TViewModel> : Controller
    {
        protected MultitenantControllerBase(IUnityContainer container, string screenName)
        {
            Container = container;
            ScreenName = screenName;
        }

        protected IUnityContainer Container { get; private set; }
        protected string ScreenName { get; private set; }
        public Context Context { get; private set; }

        protected override void Initialize(RequestContext requestContext)
        {
            base.Initialize(requestContext);
            var values = requestContext.RouteData.Values;
            Context = Models.Context.FromSession((string)values["tenantAlias"], (string)values["session"], Container,
                requestContext.HttpContext.Server.MapPath("~/"));
            if (Context == null)
                throw new HttpException(401, ScreenName + ": the session is not signed on.");
        }

        protected JsonNetResult JsonNet(object data)
        {
            return new JsonNetResult { Data = data };
        }

        /// <summary>An error answer: the message (formatted with args) and then the exception's errors.</summary>
        protected ViewModelBase<ModelBase> BuildErrorModelBase(string message, BusinessException exception, params object[] args)
        {
            var errors = new List<EntityError> { new EntityError { Message = string.Format(message, args), Priority = Priority.Error } };
            if (exception != null)
                errors.AddRange(exception.Errors);
            var data = new ModelBase { Warnings = errors };
            return new ViewModelBase<ModelBase> { Data = data, UserMessage = new UserMessage(data) };
        }

        /// <summary>False, with an error answer of the model state's errors, when the posted model is not valid.</summary>
        protected bool ValidateModelState(ModelStateDictionary modelState, out ViewModelBase<ModelBase> errorModel)
        {
            errorModel = null;
            if (modelState.IsValid)
                return true;
            var data = new ModelBase
            {
                Warnings = modelState.Values.SelectMany(v => v.Errors)
                    .Select(e => new EntityError { Message = e.ErrorMessage, Priority = Priority.Error }).ToList()
            };
            errorModel = new ViewModelBase<ModelBase> { Data = data, UserMessage = new UserMessage(data) };
            return false;
        }
    }

    /// <summary>The work of a screen's controller, through the screen's service resolved with the Context.</summary>
    public abstract class InternalControllerBase<TService> where TService : ISecurityService
    {
        private TService _service;

        protected InternalControllerBase(Context context)
        {
            Context = context;
        }

        protected Context Context { get; private set; }

        protected TService Service
        {
            get
            {
                if (_service == null)
                    _service = Context.Container.Resolve<TService>(new DependencyOverride<Context>(Context));
                return _service;
            }
        }

        public UserAccess GetAccessRights()
        {
            return Service.GetAccessRights();
        }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Web.Controllers.ExportImport
{
    using Sage.CA.SBS.ERP.Sage300.Common.Web;

    public abstract class BaseExportImportControllerInternal<T, TService> : InternalControllerBase<TService>
        where T : ModelBase, new()
        where TService : ISecurityService
    {
        protected BaseExportImportControllerInternal(Context context)
            : base(context)
        {
        }

        protected string CreateSessionKey<TModel>(string suffix)
        {
            return string.Format("{0}_{1}_{2}", Context.ContextToken, typeof(TModel), suffix);
        }
    }
}

namespace Sage.CA.SBS.ERP.Sage300.Common.Web.HtmlHelperExtension
{
    /// <summary>The Sage HTML helpers, as plain HTML; ko attributes become one data-bind attribute.</summary>
    public static class HtmlHelperExtensions
    {
        public static MvcHtmlString SageRaw(this HtmlHelper html, string text)
        {
            return MvcHtmlString.Create(text);
        }

        public static MvcHtmlString ConvertToJsVariableUsingNewtonSoft(this HtmlHelper html, string variableName, object model)
        {
            return MvcHtmlString.Create(string.Format("var {0} = {1};", variableName, JsonConvert.SerializeObject(model)));
        }

        public static MvcHtmlString SageHeader1Label(this HtmlHelper html, string id, string text)
        {
            return Element("h1", new { id = id }, null, text);
        }

        public static MvcHtmlString SageLabel(this HtmlHelper html, string id, string text, object htmlAttributes = null)
        {
            return Element("label", Merge(htmlAttributes, new { id = id }), null, text);
        }

        public static MvcHtmlString SageLabelFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
        {
            return Element("label", new { @for = Id(expression) }, null, DisplayName(html, expression));
        }

        public static MvcHtmlString KoSageLabelFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, string text, object koAttributes, object htmlAttributes)
        {
            return Element("label", Merge(htmlAttributes, new { @for = Id(expression) }), koAttributes, text);
        }

        public static MvcHtmlString KoSageTextBoxFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, object koAttributes, object htmlAttributes)
        {
            return Element("input", Merge(htmlAttributes, new { id = Id(expression), name = ExpressionHelper.GetExpressionText(expression), type = "text" }), koAttributes, null);
        }

        public static MvcHtmlString KoSageTextAreaFor<TModel, TValue>(this HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression, object koAttributes, object htmlAttributes)
        {
            return Element("textarea", Merge(htmlAttributes, new { id = Id(expression), name = ExpressionHelper.GetExpressionText(expression) }), koAttributes, string.Empty);
        }

        public static MvcHtmlString KoSageButton(this HtmlHelper html, string id, object koAttributes, object htmlAttributes)
        {
            var attributes = HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            var text = Take(attributes, "Text");
            var tag = new TagBuilder("button");
            tag.MergeAttributes(Lower(attributes));
            tag.MergeAttribute("id", Take(attributes, "Id") ?? id, true);
            tag.MergeAttribute("type", "button", true);
            var bind = Bind(koAttributes);
            if (bind != null)
                tag.MergeAttribute("data-bind", bind);
            tag.SetInnerText(text ?? string.Empty);
            return MvcHtmlString.Create(tag.ToString());
        }

        private static string Take(IDictionary<string, object> attributes, string name)
        {
            var key = attributes.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            if (key == null)
                return null;
            var value = Convert.ToString(attributes[key]);
            attributes.Remove(key);
            return value;
        }

        private static IDictionary<string, object> Lower(IDictionary<string, object> attributes)
        {
            return attributes.ToDictionary(a => a.Key.ToLowerInvariant(), a => a.Value);
        }

        private static string Id<TModel, TValue>(Expression<Func<TModel, TValue>> expression)
        {
            return TagBuilder.CreateSanitizedId(ExpressionHelper.GetExpressionText(expression));
        }

        private static string DisplayName<TModel, TValue>(HtmlHelper<TModel> html, Expression<Func<TModel, TValue>> expression)
        {
            var metadata = ModelMetadata.FromLambdaExpression(expression, html.ViewData);
            return metadata.DisplayName ?? metadata.PropertyName;
        }

        private static IDictionary<string, object> Merge(object htmlAttributes, object defaults)
        {
            var attributes = Lower(HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
            foreach (var pair in HtmlHelper.AnonymousObjectToHtmlAttributes(defaults))
            {
                if (!attributes.ContainsKey(pair.Key))
                    attributes[pair.Key] = pair.Value;
            }
            return attributes;
        }

        /// <summary>ko attributes as a data-bind value: data_bind binds the value, other keys bind as key: value.</summary>
        private static string Bind(object koAttributes)
        {
            if (koAttributes == null)
                return null;
            var parts = HtmlHelper.AnonymousObjectToHtmlAttributes(koAttributes)
                .Select(p => (p.Key == "data-bind" ? "value" : p.Key) + ": " + p.Value).ToList();
            return parts.Count == 0 ? null : string.Join(", ", parts);
        }

        private static MvcHtmlString Element(string name, object htmlAttributes, object koAttributes, string text)
        {
            var tag = new TagBuilder(name);
            tag.MergeAttributes(htmlAttributes as IDictionary<string, object> ?? HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
            var bind = Bind(koAttributes);
            if (bind != null)
                tag.MergeAttribute("data-bind", bind);
            if (text == null)
                return MvcHtmlString.Create(tag.ToString(TagRenderMode.SelfClosing));
            tag.SetInnerText(text);
            return MvcHtmlString.Create(tag.ToString());
        }
    }
}
