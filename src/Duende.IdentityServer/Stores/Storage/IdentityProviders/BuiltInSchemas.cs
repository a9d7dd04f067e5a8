/*
 * Collects the two default provider schema configurations into one read-only list, OIDC first,
 * then SAML.
 */
using Duende.Storage.EntityAttributeValue;

namespace Duende.IdentityServer.Stores.Storage.IdentityProviders;

static class BuiltInSchemas
{
    internal static readonly IReadOnlyList<SchemaConfiguration> All =
    [
        DefaultOidcProviderSchema.Schema,
        DefaultSamlProviderSchema.Schema
    ];
}
