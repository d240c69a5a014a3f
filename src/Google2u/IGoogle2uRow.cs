namespace Google2u {
	/// <summary>
	/// A table row whose columns can be read by name.
	/// </summary>
	public interface IGoogle2uRow {
		string GetStringData(string colID);
	}
}
