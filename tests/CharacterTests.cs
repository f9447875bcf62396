/*
 * Checks CharController and Shell on a character with a CharacterController and a gun 1 above it,
 * plus a Shell prefab kept outside the scene. Each test feeds input through OnMove, OnRotate,
 * Shoot or Input.buttonsHeld, and advances frames with Host.Step or Run. It then reads the
 * character's transform, the live shells or Physics.ignoredCollisions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : SceneTest
{
    readonly CharController player;

    public CharacterTests()
    {
        GameObject character = new GameObject("Character");
        character.AddComponent<CharacterController>();
        player = character.AddComponent<CharController>();
        player.gun = Child("gun", character.transform, new Vector3(0f, 1f, 0f));
        GameObject shell = Host.Prefab("Shell");
        shell.AddComponent<BoxCollider>();
        shell.AddComponent<Rigidbody>();
        shell.AddComponent<Shell>();
        player.shellPrefab = shell;
    }

    /// <summary>
    /// The prefab never joins Host.objects, so only shells made by Instantiate are counted.
    /// </summary>
    static GameObject[] Shells() => Host.objects.Where(o => o.GetComponent<Shell>() != null).ToArray();

    [Fact]
    public void MovesOnTheGroundAndTurns()
    {
        for (int i = 0; i < 60; i++)
        {
            player.OnMove(new Vector2(0f, 1f));
            player.OnRotate(new Vector2(1f, 0f));
            Host.Step(dt);
        }

        // The first frame lands the character; the other 59 move it at speed.
        Near(new Vector3(0f, 0f, 59 * dt * player.speed), player.transform.position);
        Assert.InRange(player.transform.rotation.eulerAngles.y, 45f, 90f);
    }

    [Theory]
    [InlineData(0.5f, -0.5f, false)]
    [InlineData(-0.6f, 0f, true)]
    public void TurnsOnlyPastHalfOnAnAxis(float x, float y, bool turns)
    {
        player.OnRotate(new Vector2(x, y));
        Host.Step(dt);

        // The stub's == is exact, so any turn at all counts. Input of 0.5 and -0.5 is not past
        // half on either axis and must leave the rotation exactly identity.
        Assert.Equal(turns, player.transform.rotation != Quaternion.identity);
    }

    [Fact]
    public void JumpRisesBySpeedAndGravityAndAFallSpeedsUp()
    {
        Host.Step(dt);
        Input.buttonsHeld.Add("Jump");
        Host.Step(dt);
        Input.buttonsHeld.Clear();
        float top = 0f;
        for (int i = 0; i < 60; i++)
        {
            Host.Step(dt);
            top = System.Math.Max(top, player.transform.position.y);
        }
        // The peak of a jump with start speed v under gravity g is v²/2g, matched within 0.1
        // because the steps are discrete.
        Assert.Equal(player.jumpSpeed * player.jumpSpeed / (2f * player.gravity), top, 0.1f);

        player.transform.position = new Vector3(0f, 10f, 0f);
        float Drop()
        {
            float y = player.transform.position.y;
            Host.Step(dt);
            return y - player.transform.position.y;
        }
        float first = Drop();
        for (int i = 0; i < 10; i++) Drop();
        // With the speed gaining the same step each frame from rest at y = 10, the twelfth drop
        // should be 12 times the first.
        Assert.Equal(12f * first, Drop(), 0.001f);
    }

    [Fact]
    public void ShootsAShellFromTheGunThatIgnoresTheShooterOncePerCooldown()
    {
        player.transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
        Run(31);
        player.Shoot();
        Host.Step(dt);

        GameObject shell = Assert.Single(Shells());
        // After the 90-degree yaw the character faces +x, so the shell is expected at the gun's
        // height of 1, 1.8 ahead along x.
        Near(new Vector3(1.8f, 1f, 0f), shell.transform.position);
        Near(new Vector3(player.powerShoot, 0f, 0f), shell.GetComponent<Rigidbody>().velocity);
        Assert.Contains((player.GetComponent<Collider>(), shell.GetComponent<Collider>()), Physics.ignoredCollisions);

        // Called straight after a shot, this Shoot is expected to produce its shell only once 29
        // to 31 more frames have passed.
        player.Shoot();
        Run(29);
        Assert.Single(Shells());
        Run(2);
        Assert.Equal(2, Shells().Length);
    }

    [Fact]
    public void ShellRemovesItselfAfterItsLife()
    {
        Object.Instantiate(player.shellPrefab, Vector3.zero, Quaternion.identity);

        // Shell.life seconds at 60 frames a second, checked 5 frames before and 5 frames after.
        Run((int)(Shell.life * 60) - 5);
        Assert.Single(Shells());
        Run(10);
        Assert.Empty(Shells());
    }
}
