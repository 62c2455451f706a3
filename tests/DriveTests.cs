/*
 * Tests CarMain.SendInput on its own. Each test builds a bare car whose Rigidbody velocity along
 * +Z (the stub Transform's forward) sets its speed, sets the two pedal statics, and compares the
 * returned flag and the car's gear, motor and brake inputs.
 */
using UnityEngine;
using Xunit;

// The tests share the engine's static scene and CarMain's statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DriveTests
{
    static CarControl Car(float forwardSpeed)
    {
        CarControl car = new GameObject("car").AddComponent<CarControl>();
        car.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, forwardSpeed);
        return car;
    }

    static void Pedals(float forward, float reverse)
    {
        CarMain.forwardValue = forward;
        CarMain.reverseValue = reverse;
    }

    [Fact]
    public void StopRule_BrakeReversesWhenStopped_OnlyBrakesWhenRollingForward()
    {
        CarControl car = Car(0);
        Pedals(0, 1);
        Assert.True(CarMain.SendInput(car, true, true));
        // Stopped with only the reverse pedal down, the car takes reverse gear with full motor.
        // Rolling forward at 5 in gear 1, the same pedal brakes fully and the gear is kept.
        Assert.Equal((-1, 1f, 0f), (car.gearInput, car.motorInput, car.brakeInput));

        car = Car(5);
        car.gearInput = 1;
        Assert.False(CarMain.SendInput(car, true, true));
        Assert.Equal((1, 0f, 1f), (car.gearInput, car.motorInput, car.brakeInput));
    }

    [Fact]
    public void StopRule_StoppedWithPedalsUp_GoesNeutralAndReleases()
    {
        // A speed of 0.3 counts as stopped here: with both pedals up, the gear becomes 0 and the
        // call returns true.
        CarControl car = Car(0.3f);
        car.gearInput = 1;
        Pedals(0, 0);
        Assert.True(CarMain.SendInput(car, true, false));
        Assert.Equal(0, car.gearInput);
    }

    [Fact]
    public void WithoutStopRule_GearFollowsSpeedAndPedals_NoReleaseKept()
    {
        CarControl rolling = Car(5);
        Pedals(0, 1);
        Assert.False(CarMain.SendInput(rolling, false, true));
        Assert.Equal((1, 0f, 1f), (rolling.gearInput, rolling.motorInput, rolling.brakeInput));

        // This car is stopped and still has the reverse pedal set from above, so it goes to
        // reverse. Releasing the pedals then gives neutral.
        CarControl stopped = Car(0);
        CarMain.SendInput(stopped, false, false);
        Assert.Equal((-1, 1f, 0f), (stopped.gearInput, stopped.motorInput, stopped.brakeInput));

        Pedals(0, 0);
        CarMain.SendInput(stopped, false, false);
        Assert.Equal(0, stopped.gearInput);
    }
}
