/*
 * Stand-in for the Sage 300 COM API. There is no COM here, so this assembly is no interop assembly:
 * the TypeIdentifier attributes on the enums of the module's AccpacCOMAPI.cs, compiled here, bind to
 * this plain attribute of their own namespace, which takes the type library identity and keeps none of
 * it, so the enums stay ordinary types that the module and this stand-in share.
 */
using System;

namespace AccpacCOMAPI
{
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Delegate)]
    public sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute(string scope, string identifier)
        {
        }
    }
}
