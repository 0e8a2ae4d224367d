/*
 * Checks the level logic of single pins without a machine. For an input pin, normal_low chooses
 * which raw level counts as active. For an output pin, IsNormalLow decides whether Active true
 * drives On. The order of the raised events is checked for both settings.
 */
using System.Collections.Generic;
using Xunit;

namespace mjAutomationTools.Tests
{
    public class PinTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AnInputPin_IsActiveByItsNormalLevelAndRaisesTheEventOfTheNewLevel(bool normal_low)
        {
            var pin = new mjInputPin("sensor", 0, 0, normal_low);
            var events = new List<string>();
            pin.SignalActive += (s, e) => events.Add("active");
            pin.SignalNormal += (s, e) => events.Add("normal");
            pin.SignalChanged += (s, e) => events.Add("changed");
            Assert.False(pin.IsActive);

            // The first update at the normal_low level gives active and changed. Repeating the
            // same level gives active again but no changed. The opposite level then gives normal
            // and changed.
            pin.UpdateStatus(normal_low);
            Assert.True(pin.IsActive);
            pin.UpdateStatus(normal_low);
            pin.UpdateStatus(!normal_low);
            Assert.False(pin.IsActive);
            Assert.Equal(new[] { "active", "changed", "active", "normal", "changed" }, events);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AnOutputPin_SwitchesTheLevelThatActiveMeansAndRaisesItsEventsOnChange(bool normal_low)
        {
            var pin = new mjOutputPin("valve", 0, 0) { IsNormalLow = normal_low };
            var events = new List<string>();
            pin.SwitchOn += (s, e) => events.Add("on");
            pin.SwitchOff += (s, e) => events.Add("off");
            pin.SwitchChanged += (s, e) => events.Add("changed " + pin.On);

            // Setting Active leaves On equal to normal_low.
            pin.Active = true;
            Assert.True(pin.Active);
            Assert.Equal(normal_low, pin.On);
            // Setting Active to true a second time is expected to add no events. Flipping On then
            // makes the pin inactive.
            pin.Active = true;
            pin.On = !pin.On;
            Assert.False(pin.Active);
            // With normal_low true, four events are expected. With false, only on and "changed
            // True" are expected, and flipping On adds none.
            Assert.Equal(normal_low ? new[] { "on", "changed True", "off", "changed False" } : new[] { "on", "changed True" }, events);
        }
    }
}
