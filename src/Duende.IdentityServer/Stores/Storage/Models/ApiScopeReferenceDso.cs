/*
 * Defines a first-version record pairing a Guid identifier with a name.
 */
using System;

namespace Duende.IdentityServer.Stores.Storage;

internal static class ApiScopeReferenceDso
{
    internal sealed record V1(
        Guid Id,
        string Name);
}
