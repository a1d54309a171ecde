/// <summary>
/// Integer grid position with component-wise addition, subtraction and multiplication; for example,
/// (2,3)*(4,5) gives (8,15).
/// </summary>
public struct Pos2 {
    public int x;
    public int y;

    public Pos2(int x, int y) {
        this.x = x;
        this.y = y;
    }

    public static Pos2 operator+(Pos2 a, Pos2 b) {
        return new Pos2(a.x + b.x, a.y + b.y);
    }

    public static Pos2 operator -(Pos2 a, Pos2 b) {
        return new Pos2(a.x - b.x, a.y - b.y);
    }

    public static Pos2 operator *(Pos2 a, Pos2 b) {
        return new Pos2(a.x * b.x, a.y * b.y);
    }
}
