/// <summary>
/// Skill table: column 0 the skill type, column 1 its cast time, column 2 the shift in tiles sent
/// to the UI.
/// </summary>
public class SkillParam
{
    public static int[,] data = new int[,] {
        { 402, 0, 2 },
        { 406, 0, 0 },
        { 105, 0, 3 },
    };
}
