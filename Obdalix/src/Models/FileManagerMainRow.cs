/*
 * Describes a folder row in the file manager: id, name, description and a string-keyed dictionary
 * of DocumentResponse children. The constructor always sets Extension to "Folder". It stores the
 * given dictionary itself, so later changes to it show through Children. myGrid is left for the
 * caller to assign.
 */
using RenlaNia.ResponseObjects;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Obdalix.Models
{
    public class FileManagerMainRow
    {
        public Grid myGrid { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Extension { get; set; }

        public Dictionary<string, DocumentResponse> Children { get; set; }

        public FileManagerMainRow(string aName, string aDescription, Dictionary<string, DocumentResponse> someChildren, string anId)
        {
            this.Id = anId;
            this.Children = someChildren;
            this.Name = aName;
            this.Description = aDescription;
            this.Extension = "Folder";
        }
    }
}
