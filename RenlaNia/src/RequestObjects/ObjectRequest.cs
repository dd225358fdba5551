/*
 * A dimension object as it is sent in a request, either built empty or copied field by field from
 * an ObjectResponse with the same five string fields.
 */
using RenlaNia.ResponseObjects;
using System;

namespace RenlaNia.RequestObjects {
    [Serializable]
    public class ObjectRequest {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Dimension { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// The serializer needs this empty constructor, because the class also has a constructor
        /// that takes arguments.
        /// </summary>
        public ObjectRequest() { }

        /// <summary>
        /// Copies an object from a response; anObject must not be null.
        /// </summary>
        public ObjectRequest(ObjectResponse anObject) {
            Id = anObject.Id;
            Name = anObject.Name;
            Description = anObject.Description;
            Dimension = anObject.Dimension;
            Status = anObject.Status;
        }
    }
}
