using Duende.Storage.EntityAttributeValue;

namespace Duende.IdentityServer.Stores.Storage.IdentityProviders;

/// <summary>The built-in schema of OIDC identity providers.</summary>
internal static class DefaultOidcProviderSchema
{
    /// <summary>
    /// Schema id "oidc", which BuiltInSchemas.All lists before "saml".
    /// </summary>
    internal static readonly SchemaConfiguration Schema = new("oidc");
}
