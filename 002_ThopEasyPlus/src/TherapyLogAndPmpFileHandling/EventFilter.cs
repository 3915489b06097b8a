namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// Used to determine if the event this represents should appear 
    /// at best in the generated Therap Log excel file.
    /// </summary>
    public static class EventFilter
    {
        /// <summary>
        /// Determines if the event this logChunk represents is a start, stop or set event
        /// </summary>
        public static bool IsTerminator(ZaldabexLogChunk logChunk)
        {
            return IsStartEvent(logChunk) || IsStopEvent(logChunk) || IsSetEvent(logChunk);
        }

        /// <summary>
        /// Determines if the event this logChunk represents is the start event of a therapy
        /// </summary>
        /// <param name="logChunk"></param>
        /// <returns></returns>
        public static bool IsStartEvent(ZaldabexLogChunk logChunk)
        {
            return logChunk.Data.EventData.Event == (ushort)ZaldabexEvents.EventCodes.EV_START;
        }

        /// <summary>
        /// Determines if the event this logChunk represents is a set event
        /// </summary>
        /// <param name="logChunk"></param>
        /// <returns></returns>
        public static bool IsSetEvent(ZaldabexLogChunk logChunk)
        {
            return logChunk.Data.EventData.Event == (ushort)ZaldabexEvents.EventCodes.EV_SET;
        }

        /// <summary>
        /// Determines if the event this logChunk represents is the stop event of a therapy
        /// </summary>
        public static bool IsStopEvent(ZaldabexLogChunk logChunk)
        {
            return logChunk.Data.EventData.Event == (ushort)ZaldabexEvents.EventCodes.EV_STOP;
        }

        /// <summary>
        /// Start, stop and set events are always visible; other events are visible only if their
        /// error code is listed below with true.
        /// </summary>
        public static bool IsVisibleInReleaseMode(ZaldabexLogChunk logChunk)
        {
            if (EventFilter.IsTerminator(logChunk))
            {
                return true;
            }

            // This switch uses ErrorCode, while the terminator checks use Event; both come from
            // the same EventData.
            switch ((ZaldabexErrors.ErrorEnumeration)logChunk.Data.EventData.ErrorCode)
            {
                // The true/false value of each case is kept separate so that each code's
                // visibility can be changed on its own; this set differs from the ZaldabexErrors
                // groups.
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_AIR_LEAK: // 301
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_BLOCK_SUCT: // 302
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_RESV_OPEN: // 303
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_WATERCOLUMN: // 304
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_BATTERY: // 305
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_RESERVOIR: // 306
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_PUMPEXPIRED: // 307
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_PPATBLOCK: // 308
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_RTCINVALID: // 309
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_RTCVL: // 310
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_P1_OFFSET: // 311
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_AIR_LEAK_STB: // 312
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_FILTBLOCK: // 313
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_P2_OFFSET: // 314
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_ALM_OVER_HEATED: // 315
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_WARN_BATTERY: // 401
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_WARN_USBCABLE: // 402
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_WARN_PUMPEXPIRES: // 403
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_WARN_FLOW_CHANGE: // 404
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_WARN_STANDBY: // 405
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_WARN_HOT: // 406
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_WARN_FLUID: // 407
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_WARN_RES_CHANGE: // 408
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_WARN_LVL_MALFUNC: // 409
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_WARN_CANISTER_DETECT: // 410
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_INFO_SCREENCOPY: // 501
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_INFO_POSPRESSURE: // 502
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_INFO_PROTECTED: // 503
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_INFO_NORMALMODE: // 504
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_INFO_AUTO_OFF: // 505
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_INFO_FPT_OK: // 508
                    return false;
                case ZaldabexErrors.ErrorEnumeration.ERR_INFO_FPT_FAIL: // 509
                    return false;
                // Only these two information codes, 511 and 512, are visible; every other 5xx code
                // is hidden.
                case ZaldabexErrors.ErrorEnumeration.ERR_INFO_RES_CHANGE: // 511
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_INFO_FLUID_DROP: // 512
                    return true;
                case ZaldabexErrors.ErrorEnumeration.ERR_INFO_DEFAULT: // 513
                    return false;
                // POST, runtime and text codes, and any unnamed value, are hidden.
                default:
                    return false;
            }
        }
    }
}
