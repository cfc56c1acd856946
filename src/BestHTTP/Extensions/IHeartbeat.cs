/*
 * Declares one callback taking a TimeSpan argument, for objects driven by periodic heartbeat
 * updates.
 */
using System;


namespace BestHTTP.Extensions
{
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
