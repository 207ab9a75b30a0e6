/// <summary>
/// A hero whose default attack radius is 2 and whose move speed is 1.
/// </summary>
public class MeleeHero : Hero
{
    public float attackRadius = 2f;
    public float moveSpeed = 1f;
}
