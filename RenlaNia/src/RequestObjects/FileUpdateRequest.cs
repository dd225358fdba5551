/*
 * Describes one action on a file by id, with a new name, a new parent id and a copy flag, plus
 * login credentials.
 */
namespace RenlaNia.RequestObjects
{
	/// <summary>
	/// Filuppdatering förfrågan klass
	/// </summary>
	public class FileUpdateRequest
	{
		public FileUpdateAction fileUpdateAction { get; set; }
		public int Id { get; set; }
		public string Name { get; set; }
		public int NewParent { get; set; }
		public bool IsCopy { get; set; }
		public LoginRequest Login { get; set; }
	}
}
