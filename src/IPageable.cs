/// <summary>
/// The owner of a PageSelector, told when the list snaps to an item and when it is dragged.
/// </summary>
public interface IPageable
{
	void ItemSnapped(IUIListObject item);
	void Dragged();
}
