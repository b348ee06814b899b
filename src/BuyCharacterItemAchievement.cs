/// <summary>
/// Unlocks once the equipped part for ItemGroup differs from its starting item, reading
/// CharacterParts slot 0 for foot, 1 arm, 2 head, 3 body and 4 leg; any other group returns false.
/// </summary>
public class BuyCharacterItemAchievement : Achievement {
	public GSRiderPart.Group ItemGroup;

	public override bool Check() {
		switch (ItemGroup) {
		case GSRiderPart.Group.Arm:
			return GSApp.CharacterParts[1] != "Gloves_1";
		case GSRiderPart.Group.Body:
			return GSApp.CharacterParts[3] != "Body_14";
		case GSRiderPart.Group.Foot:
			return GSApp.CharacterParts[0] != "Shoes_1";
		case GSRiderPart.Group.Head:
			return GSApp.CharacterParts[2] != "Helmet_1";
		case GSRiderPart.Group.Leg:
			return GSApp.CharacterParts[4] != "Legs_1";
		default:
			return false;
		}
	}
}
