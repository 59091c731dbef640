/*
 * Checks exact results from Module's numeric helpers: the integer overload of pow, the argument
 * order of atan2f, vector helpers whose result aliases an input, and the identity matrix.
 */
using System;
using Xunit;

public unsafe class MathTests {
    [Fact]
    public void PowersTakeNegativeExponentsAndIntegerDivision() {
        Assert.Equal(0.125, Module.pow(2.0, -3));
        Assert.Equal(0.25f, Module.pow(2.0f, -2));
        Assert.Equal(243.0, Module.pow(3, 5));
        // The integer pow takes 1 over the positive power by integer division, so 2 to the -1 is 1
        // / 2 = 0, while -1 to the -3 is 1 / -1 = -1.
        Assert.Equal(0.0, Module.pow(2, -1));
        Assert.Equal(-1.0, Module.pow(-1, -3));
    }

    [Fact]
    public void IntegerPowerOfZeroBase() {
        Assert.Equal(0.0, Module.pow(0, 3));
        Assert.Equal(1.0, Module.pow(0, 0));
        Assert.Throws<DivideByZeroException>(() => Module.pow(0, -1));
    }

    [Fact]
    public void Atan2fTakesYFirstAndSqrtf() {
        Assert.Equal((float)(Math.PI / 2), Module.atan2f(1, 0));
        Assert.Equal(0f, Module.atan2(0f, 1f));
        Assert.Equal(3f, Module.sqrtf(9));
        Assert.Equal(1.5f, Module.sqrt(2.25f));
    }

    [Fact]
    public void VectorHelpersAllowAliasedResult() {
        float* a = stackalloc float[3] { 1, 2, 3 };
        float* b = stackalloc float[3] { 10, 20, 30 };
        var va = (D3DXVECTOR3*)a;
        var vb = (D3DXVECTOR3*)b;
        Assert.True(Module.AddVector3(va, va, vb) == va);
        Assert.Equal(new[] { 11f, 22f, 33f }, new[] { a[0], a[1], a[2] });
        // Trace: a is now {11,22,33}, b - a gives b = {-1,-2,-3}, a += b makes a {10,20,30}, and
        // halving a lands in b, the second argument of DivideVector3.
        Module.SubtractVector3(vb, vb, va);
        Assert.Equal(new[] { -1f, -2f, -3f }, new[] { b[0], b[1], b[2] });
        Module.AddAssignVector3(va, vb);
        Module.DivideVector3(va, vb, 2);
        Assert.Equal(new[] { 5f, 10f, 15f }, new[] { b[0], b[1], b[2] });
    }

    [Fact]
    public void MatrixIdentityOverwritesEveryElement() {
        float* m = stackalloc float[16];
        for (int i = 0; i < 16; i++) m[i] = 7;
        Module.D3DXMatrixIdentity((D3DXMATRIX*)m);
        // Indices 0, 5, 10 and 15 form the diagonal of the 4x4 matrix; the prefilled 7s show every
        // other element is written too.
        for (int i = 0; i < 16; i++) Assert.Equal(i % 5 == 0 ? 1f : 0f, m[i]);
    }
}
