/*
 * An object with id, name, description, dimension and status, compared for equality by dimension
 * and id only.
 */
using System;

namespace RenlaNia.ResponseObjects {
	/// <summary>
	/// Objektresponse
	/// </summary>
    [Serializable]
    public class ObjectResponse {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Dimension { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// Joins name and description with " - ", so a null description gives "Name - ".
        /// </summary>
        public override string ToString() {
            return Name + " - " + Description;
        }
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            ObjectResponse objectResponse = obj as ObjectResponse;
            if (objectResponse == null) {
                return false;
            }
            // Two objects with the same id in different dimensions are not equal; name,
            // description and status are ignored.
            if (objectResponse.Dimension == this.Dimension && objectResponse.Id == this.Id) {
                return true;
            }
            return false;
        }
    }
}
