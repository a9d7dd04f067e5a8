using Duende.Storage.EntityAttributeValue;

namespace Duende.IdentityServer.Stores.Storage.IdentityProviders;

/// <summary>The built-in schema of SAML identity providers.</summary>
internal static class DefaultSamlProviderSchema
{
    /// <summary>
    /// Schema id "saml", which BuiltInSchemas.All lists after "oidc".
    /// </summary>
    internal static readonly SchemaConfiguration Schema = new("saml");
}
