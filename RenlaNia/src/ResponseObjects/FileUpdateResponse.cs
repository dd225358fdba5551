using RenlaNia.Enums;

namespace RenlaNia.ResponseObjects
{
    /// <summary>
    /// Pairs a file id with an action.
    /// </summary>
    public class FileUpdateResponse
    {
        public int Id { get; set; }

        /// <summary>
        /// Holds the FileUpdateAction despite its property name.
        /// </summary>
        public FileUpdateAction MyProperty { get; set; }

    }
}
