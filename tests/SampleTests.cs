/*
 * Drives the sample validators and dropdown through typed host lines: the digit validator drops
 * non-digits, and the phone validator drops letters, stops after ten digits and formats the
 * number.
 */
using Xunit;
using static Game;

public class SampleTests
{
    [Fact]
    public void DigitValidatorLetsOnlyDigitsIn() => Assert.Equal("text: 1234", Do("type digit 1a2-3 4"));

    [Fact]
    public void PhoneNumberValidatorFormatsDigitsAndRefusesTheRest()
    {
        Assert.Equal("text: (123) 456-7890", Do("type phone 123x4567890"));
        Assert.Equal("text: (123) 456-7890", Do("type phone 123456789012"));
    }

    [Fact]
    public void DropdownSampleShowsBothValuesOrTheError()
    {
        Menu();
        Assert.Equal("text: Selected values: / 2 - 0", Do("dropdown 2 0"));
        Assert.Equal("text: Error: Please make a selection", Do("dropdown 2 -1"));
    }
}
