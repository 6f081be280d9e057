/// <summary>
/// 属性加成: one attribute a fashion adds.
/// </summary>
public class AffectAttr
{
    public ComponentEngine.EnumAttrType eAttrType;
    public int AffectValue;

    public AffectAttr(ComponentEngine.EnumAttrType type, int value)
    {
        eAttrType = type;
        AffectValue = value;
    }
}
