namespace Duende.IdentityServer.Stores;

/// <summary>Registered when server-side sessions are in use.</summary>
internal interface IServerSideSessionsMarker;

/// <summary>
/// Registered together with the storage-backed marker, this enables the session expiration
/// subscriber.
/// </summary>
internal sealed class ServerSideSessionsMarker : IServerSideSessionsMarker;
