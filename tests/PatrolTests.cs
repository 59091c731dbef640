/*
 * Checks which heading EnemyPatrol picks from four open flags paired with the angles 90, 180, 270
 * and 360, one per direction.
 */
using Xunit;

public unsafe class PatrolTests {
    static float Patrol(int dir1, int dir2, int dir3, int dir4) {
        float rotY = -1, moveRot = -1, dis = 0;
        Module.EnemyPatrol(&rotY, &moveRot, &dis, dir1, 90, dir2, 180, dir3, 270, dir4, 360);
        Assert.Equal(rotY, moveRot);
        return rotY;
    }

    [Fact]
    public void SingleOpenDirectionIsTaken() {
        Assert.Equal(90, Patrol(1, 0, 0, 0));
        // dir4 is passed over while another direction is open; it is chosen only when it is the
        // sole open one, and with none open the -1 heading stays.
        Assert.Equal(90, Patrol(1, 0, 0, 1));
        Assert.Equal(180, Patrol(0, 1, 0, 1));
        Assert.Equal(270, Patrol(0, 0, 1, 0));
    }

    [Fact]
    public void Dir4IsTheFallbackAndNoneKeepsTheHeading() {
        Assert.Equal(360, Patrol(0, 0, 0, 1));
        Assert.Equal(-1, Patrol(0, 0, 0, 0));
    }

    [Fact]
    public void RandomChoiceStaysAmongOpenDirections() {
        for (int i = 0; i < 50; i++) {
            Assert.Contains(Patrol(1, 0, 1, 0), new[] { 90f, 270f });
            Assert.Contains(Patrol(1, 1, 1, 1), new[] { 90f, 180f, 270f });
        }
    }
}
