/*
 * Tests pin the rules for two text-input validators and for the task text a Spawner writes: digit
 * filtering, formatting of a ten-digit phone number, and, for each mode, task text that must match
 * the angle Task returns. Each Spawner test builds a fresh component through NewSpawner, then
 * checks the strings Task leaves in its fields.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    [Fact]
    public void DigitValidatorPassesDigitsOnly()
    {
        TMP_DigitValidator validator = new TMP_DigitValidator();
        string text = "";
        int pos = 0;
        Assert.Equal('7', validator.Validate(ref text, ref pos, '7'));
        Assert.Equal(1, pos);
        // A rejected character comes back as (char)0 and leaves pos unchanged at 1.
        Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'a'));
        Assert.Equal(1, pos);
    }

    [Fact]
    public void PhoneNumberValidatorFormatsTenDigits()
    {
        TMP_PhoneNumberValidator validator = new TMP_PhoneNumberValidator();
        string text = "";
        int pos = 0;
        foreach (char ch in "1234567890") validator.Validate(ref text, ref pos, ch);
        Assert.Equal("(123) 456-7890", text);
        Assert.Equal(14, pos);
        // Once ten digits are formatted, a letter is rejected and an eleventh digit leaves the
        // text as it was.
        Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'x'));
        validator.Validate(ref text, ref pos, '1');
        Assert.Equal("(123) 456-7890", text);
    }

    static Spawner NewSpawner()
    {
        Spawner spawner = new GameObject("Spawner").AddComponent<Spawner>();
        // Task writes to both Text targets, so both are attached before any call.
        spawner.taskDisplay = new GameObject("Task").AddComponent<Text>();
        spawner.taskType = new GameObject("Task type").AddComponent<Text>();
        return spawner;
    }

    [Fact]
    public void DegreeTaskShowsMinusOnOddPoints()
    {
        Spawner spawner = NewSpawner();
        float angle = spawner.Task(2);
        Assert.Equal(angle + "°", spawner.taskDisplay.text);
        Assert.Equal("Degree", spawner.taskType.text);
        // An odd argument such as 3 must put a minus sign before the same angle.
        angle = spawner.Task(3);
        Assert.Equal("-" + angle + "°", spawner.task);
    }

    [Fact]
    public void PercentageAndRadianTasksMatchTheirAngle()
    {
        Spawner spawner = NewSpawner();
        spawner.mode = 1;
        float angle = spawner.Task(0);
        // A percentage is the angle over 3.6, so 90 degrees gives 25%; radians are the angle over
        // 180, so 90 gives 0.5π.
        Assert.Equal((angle / 3.6f) + "%", spawner.task);
        spawner.mode = 2;
        angle = spawner.Task(0);
        Assert.Equal((angle / 180) + "π", spawner.task);
        Assert.Equal("Radians", spawner.taskType.text);
    }

    [Theory]
    [InlineData(3, "Sin(x) = ")]
    [InlineData(4, "Cos(x) = ")]
    [InlineData(5, "Sin(θ) = ")]
    [InlineData(6, "Cos(θ) = ")]
    public void TrigTaskValueFitsItsAngle(int mode, string prefix)
    {
        Spawner spawner = NewSpawner();
        spawner.mode = mode;
        for (int i = 0; i < 100; i++)
        {
            double angle = spawner.Task(i) * Math.PI / 180;
            Assert.StartsWith(prefix, spawner.task);
            // Odd modes 3 and 5 expect the sine and even modes 4 and 6 the cosine, matched to
            // three decimal places.
            Assert.Equal(mode % 2 == 1 ? Math.Sin(angle) : Math.Cos(angle), TaskValue(spawner.task), 3);
        }
    }

    /// <summary>
    /// The value a sine or cosine task shows: √2/2, √3/2 or a decimal, with its sign.
    /// </summary>
    public static double TaskValue(string task)
    {
        // Adding 2 skips the '=' and the space after it, so "Sin(x) = -√3/2" leaves "-√3/2", which
        // gives sign -1 and about -0.866.
        string value = task.Substring(task.IndexOf('=') + 2);
        int sign = value.StartsWith("-") ? -1 : 1;
        if (value.EndsWith("√2/2")) return sign * Math.Sqrt(2) / 2;
        if (value.EndsWith("√3/2")) return sign * Math.Sqrt(3) / 2;
        // Any other value is a plain decimal whose own sign is read by the parse.
        return double.Parse(value);
    }
}
