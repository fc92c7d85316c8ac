/// <summary>
/// A section that relies on UISection's behaviour and leaves MarkAsFirst empty.
/// </summary>
public class UISection4 : UISection
{
	public override void MarkAsFirst(){}
}
