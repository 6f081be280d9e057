/// <summary>
/// 角色元素: a model part of a character; the character table's element columns are unused yet.
/// </summary>
public class CharacterElement
{
}
