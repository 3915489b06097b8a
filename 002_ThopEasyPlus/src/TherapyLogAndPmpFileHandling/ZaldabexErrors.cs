/*
 * Sorts the UInt16 error codes carried by log events into display groups by switching over
 * ErrorEnumeration. Its members are numbered by hundreds: POST errors 1xx, runtime errors 2xx,
 * alarms 3xx, warnings 4xx, information 5xx and text entries 9xx. The info, warning and alarm
 * groups do not follow those ranges exactly: 306 counts as a warning and 407 as an alarm, while
 * 303, 307, 309, 310, 312, 403, 510 and 513 belong to none of them. No code is in more than one of
 * these three groups.
 */
using System;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public class ZaldabexErrors
    {
        /// <summary>
        /// Determines if the error this logChunk represents might appear in the DailyActivity report
        /// </summary>
        public static Boolean DisplayTypeInternal(UInt16 error)
        {
            //internal errors have these error codes
            if (error >= 300 && error < 500)
            {
                // For example, 301 and 499 give false, while 0, 201, 500 and 901 give true. The
                // test is numeric, so codes with no member, such as 350, also give false.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true for the nine named information members listed and for the codes 500, 506
        /// and 507. 510 and 513 fall to the default and give false.
        /// </summary>
        static public Boolean DisplayTypeInfo(UInt16 error)
        {
            // A code with no matching member still casts to the enum and simply reaches the
            // default.
            switch ((ErrorEnumeration)error)
            {
                case ErrorEnumeration.ERR_INFO_SCREENCOPY:
                case ErrorEnumeration.ERR_INFO_POSPRESSURE:
                case ErrorEnumeration.ERR_INFO_PROTECTED:
                case ErrorEnumeration.ERR_INFO_NORMALMODE:
                case ErrorEnumeration.ERR_INFO_AUTO_OFF:
                case ErrorEnumeration.ERR_INFO_FPT_OK:
                case ErrorEnumeration.ERR_INFO_FPT_FAIL:
                case ErrorEnumeration.ERR_INFO_RES_CHANGE:
                case ErrorEnumeration.ERR_INFO_FLUID_DROP:
                return true;
                default:
                // info codes without a named member
                return error == 500 || error == 506 || error == 507;
            }
        }

        /// <summary>
        /// Nine codes count as warnings: 306 plus 401, 402, 404, 405, 406, 408, 409 and 410. 403
        /// and 407 give false.
        /// </summary>
        static public Boolean DisplayTypeWarning(UInt16 error)
        {
            switch ((ErrorEnumeration)error)
            {
                // Placing 306 here keeps it out of the alarm group. Moving it means editing
                // DisplayTypeAlarm as well, so that the groups stay disjoint.
                case ErrorEnumeration.ERR_ALM_RESERVOIR:
                case ErrorEnumeration.ERR_WARN_BATTERY:
                case ErrorEnumeration.ERR_WARN_USBCABLE:
                case ErrorEnumeration.ERR_WARN_FLOW_CHANGE:
                case ErrorEnumeration.ERR_WARN_STANDBY:
                case ErrorEnumeration.ERR_WARN_HOT:
                case ErrorEnumeration.ERR_WARN_RES_CHANGE:
                case ErrorEnumeration.ERR_WARN_LVL_MALFUNC:
                case ErrorEnumeration.ERR_WARN_CANISTER_DETECT:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Ten codes count as alarms: 301, 302, 304, 305, 308, 311, 313, 314, 315 and 407. With no
        /// default case, every other code reaches the return false after the switch.
        /// </summary>
        static public Boolean DisplayTypeAlarm(UInt16 error)
        {
            switch ((ErrorEnumeration)error)
            {
                case ErrorEnumeration.ERR_ALM_AIR_LEAK:
                case ErrorEnumeration.ERR_ALM_BLOCK_SUCT:
                case ErrorEnumeration.ERR_ALM_WATERCOLUMN:

                case ErrorEnumeration.ERR_ALM_BATTERY:
                case ErrorEnumeration.ERR_ALM_PPATBLOCK:
                case ErrorEnumeration.ERR_ALM_P1_OFFSET:
                case ErrorEnumeration.ERR_ALM_FILTBLOCK:
                case ErrorEnumeration.ERR_ALM_P2_OFFSET:
                case ErrorEnumeration.ERR_ALM_OVER_HEATED:
                // Listing 407 here and not in DisplayTypeWarning keeps the groups disjoint; both
                // switches must change together if it moves.
                case ErrorEnumeration.ERR_WARN_FLUID:
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Member values are the raw codes, so a UInt16 from a log event maps to a member by a
        /// plain cast. Numbers between the groups, such as 133 to 139, have no member.
        /// </summary>
        public enum ErrorEnumeration
        {
            /// <summary>
            /// Zero means no error. DisplayTypeInternal returns true for it, and the other three
            /// group checks return false.
            /// </summary>
            ERR_NONE = 0x0000,

            /* POST errors */
            ERR_POST_RTCINV = 101,
            ERR_POST_ROMCRC = 102,
            ERR_POST_CLOCK = 103,
            ERR_POST_VDDLOW = 104,
            ERR_POST_VDDHIGH = 105,
            ERR_POST_CHARGER = 106,
            ERR_POST_BATTLOW = 107,
            ERR_POST_BATTHIGH = 108,
            ERR_POST_MAINSWITCH = 109,
            ERR_POST_INTERLOW = 110,
            ERR_POST_INTERHIGH = 111,
            ERR_POST_VMOTLOW = 112,
            ERR_POST_VMOTHIGH = 113,
            ERR_POST_RTCVL = 114,
            ERR_POST_MOTORCONN = 115,
            ERR_POST_VALVECONN = 116,
            ERR_POST_HOT = 117,
            ERR_POST_LEVELSENSOR = 118,
            ERR_POST_WDRESET = 119,
            ERR_POST_WDTEST = 120,
            ERR_POST_HWREV = 121,
            ERR_POST_VALARMLOW = 122,
            ERR_POST_VALARMHIGH = 123,
            ERR_POST_TEMPSENS = 124,
            ERR_POST_ALARM = 125,
            ERR_POST_ROOTBLOCK = 126,
            ERR_POST_SAFETYMCU = 127,
            ERR_POST_P2_OFFSET = 128,
            ERR_POST_VACOFFSET = 129,
            ERR_POST_VALMSWITCH = 130,
            ERR_POST_VALMCAP = 131,
            ERR_POST_DISPLAY = 132,

            /* POST Level errors */
            ERR_POST_LVL_V_REF = 140,
            ERR_POST_LVL_V_25 = 141,
            ERR_POST_LVL_V_5 = 142,
            ERR_POST_LVL_ACCEL = 143,
            ERR_POST_LVL_CANIST = 144,
            ERR_POST_LVL_OFFSET = 145,
            ERR_POST_LVL_LOOP = 146,
            ERR_POST_LVL_CONSIST = 147,
            ERR_POST_LVL_I2C = 148,
            ERR_POST_LVL_DEVCRC = 149,
            ERR_POST_LVL_WDOG = 150,
            ERR_POST_LVL_ROMCRC = 151,
            ERR_POST_LVL_HW_COM = 152,
            ERR_POST_LVL_STACK = 153,
            ERR_POST_LVL_PINRES = 154,
            ERR_POST_LVL_HRDFLT = 155,
            ERR_POST_LVL_IRQ = 156,
            ERR_POST_LVL_OS = 157,

            /* Runtime errors */
            ERR_RT_LEVELSENSOR = 201,
            ERR_RT_SOFTWARE = 202,
            ERR_RT_VDD_FAIL = 203,
            ERR_RT_VINTER_FAIL = 204,
            ERR_RT_TEMP_HIGH = 205,
            ERR_RT_CHARGER_FAIL = 206,
            ERR_RT_BATTLOW = 207,
            ERR_RT_VALVE_FAIL = 208,
            ERR_RT_DATACRC = 209,
            ERR_RT_SENSOR_FAIL = 210,
            ERR_RT_RPMSENSOR = 211,
            ERR_RT_WDSTATE = 212,
            ERR_RT_STACKCHECK = 213,
            ERR_RT_BATTHIGH = 214,
            ERR_RT_BATTCURRENT = 215,
            ERR_RT_PUMPRUNAWAY = 216,
            ERR_RT_PPUMPDEAD = 217,
            ERR_RT_PPATDEAD = 218,
            ERR_RT_MCURAM = 219,
            ERR_RT_VIN_HIGH = 220,
            ERR_RT_HI_VAC_CFMD = 221,
            ERR_RT_HI_VAC_DCL = 222,
            ERR_RT_NO_ROT_IN_MC = 223,
            ERR_RT_DISPLAY = 224,

            /* Alarms */
            ERR_ALM_AIR_LEAK = 301,
            ERR_ALM_BLOCK_SUCT = 302,
            ERR_ALM_RESV_OPEN = 303,
            ERR_ALM_WATERCOLUMN = 304,
            ERR_ALM_BATTERY = 305,
            ERR_ALM_RESERVOIR = 306,
            ERR_ALM_PUMPEXPIRED = 307,
            ERR_ALM_PPATBLOCK = 308,
            ERR_ALM_RTCINVALID = 309,
            ERR_ALM_RTCVL = 310,
            ERR_ALM_P1_OFFSET = 311,
            ERR_ALM_AIR_LEAK_STB = 312,
            ERR_ALM_FILTBLOCK = 313,
            ERR_ALM_P2_OFFSET = 314,
            ERR_ALM_OVER_HEATED = 315,

            /* Warnings */
            ERR_WARN_BATTERY = 401,
            ERR_WARN_USBCABLE = 402,
            ERR_WARN_PUMPEXPIRES = 403,
            ERR_WARN_FLOW_CHANGE = 404,
            ERR_WARN_STANDBY = 405,
            ERR_WARN_HOT = 406,
            ERR_WARN_FLUID = 407,
            ERR_WARN_RES_CHANGE = 408,
            ERR_WARN_LVL_MALFUNC = 409,
            ERR_WARN_CANISTER_DETECT = 410,

            /* Informations */
            ERR_INFO_SCREENCOPY = 501,
            ERR_INFO_POSPRESSURE = 502,
            ERR_INFO_PROTECTED = 503,
            ERR_INFO_NORMALMODE = 504,
            ERR_INFO_AUTO_OFF = 505,
            ERR_INFO_FPT_OK = 508,
            ERR_INFO_FPT_FAIL = 509,
            /// <summary>
            /// ERR_INFO_LCD and ERR_INFO_DEFAULT (513) are in no group, unlike the other named
            /// information codes.
            /// </summary>
            ERR_INFO_LCD = 510,
            ERR_INFO_RES_CHANGE = 511,
            ERR_INFO_FLUID_DROP = 512,
            ERR_INFO_DEFAULT = 513,

            /* internal errors */
            ERR_TEXT_MESSAGE = 901,
            ERR_TEXT_UPDATE = 902,
            ERR_TEXT_ERRORVALUE = 903,
            ERR_TEXT_DEBUG = 904,
        }
    }
}
