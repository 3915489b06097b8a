/*
 * Checks how ZaldabexErrors sorts pump error codes into display groups by asserting the alarm,
 * warning and internal predicates on single sample codes.
 */
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using Xunit;

namespace ThopEasyPlus.Tests.TherapyLogAndPmpFileHandling
{
    public class ZaldabexErrorsTests
    {
        [Fact]
        public void ErrorCodesFallIntoTheirDisplayGroups()
        {
            // The reservoir alarm shows as a warning, the fluid warning as an alarm.
            Assert.True(ZaldabexErrors.DisplayTypeWarning(306) && !ZaldabexErrors.DisplayTypeAlarm(306));
            Assert.True(ZaldabexErrors.DisplayTypeAlarm(407) && !ZaldabexErrors.DisplayTypeWarning(407));
            // Code 303 is in neither the alarm nor the warning group, so a code can fall outside
            // both.
            Assert.False(ZaldabexErrors.DisplayTypeAlarm(303) || ZaldabexErrors.DisplayTypeWarning(303));

            Assert.False(ZaldabexErrors.DisplayTypeInternal(301));
            Assert.True(ZaldabexErrors.DisplayTypeInternal(299) && ZaldabexErrors.DisplayTypeInternal(500));
        }
    }
}
