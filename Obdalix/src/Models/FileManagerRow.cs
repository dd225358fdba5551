/*
 * Copies a document response into a row of strings, together with its parent id, its child list
 * and the WPF grid that displays it.
 */
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Obdalix.Models
{
    public class FileManagerRow
    {

        public string Id { get; set; }
        public string ParentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Extension { get; set; }

        public Grid myGrid { get; set; }

        public List<string> Children { get; set; }

        public FileManagerRow() { }

        /// <summary>
        /// Id is turned into a string. Children is assigned the response's own list, so changes to
        /// that list show in both.
        /// </summary>
        public FileManagerRow(DocumentResponse aFile)
        {
            Id = aFile.Id.ToString();
            ParentId = aFile.ParentId;
            Children = aFile.Children;
            Name = aFile.Name;
            Description = aFile.Description;
            Extension = aFile.Extension;
        }
    }
}
