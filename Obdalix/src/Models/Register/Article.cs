/*
 * Wraps an article response with the WPF grid that displays it. Articles can be filtered by a
 * case-insensitive substring search over name, number, unit and internal description.
 */
using System.Windows.Controls;
using Obdalix.Utilities;
using RenlaNia.ResponseObjects;

namespace Obdalix.Models.Register
{
    public class Article
    {
        public Grid myGrid { get; set; }

        public ArticleResponse myArticle { get; set; }

        public Article()
        {

        }

        /// <summary>
        /// The copy receives a clone of the source's response made by ObjectCopier, and its grid is
        /// left null.
        /// </summary>
        public Article(Article anArticle)
        {
            myArticle = ObjectCopier.Clone(anArticle.myArticle);
        }

        public Article(ArticleResponse anArticle)
        {
            myArticle = anArticle;
        }

        /// <summary>
        /// A null or empty query becomes empty and so matches any article with at least one
        /// non-empty searched field. myArticle must be set before calling.
        /// </summary>
        public bool SearchMe(string aSearchString)
        {
            if (string.IsNullOrEmpty(aSearchString)) { aSearchString = ""; }

            aSearchString = aSearchString.ToUpper();

            if (DoSearchText(myArticle.Name, aSearchString))
            {
                return true;
            }
            if (DoSearchText(myArticle.Number, aSearchString))
            {
                return true;
            }
            
            if (DoSearchText(myArticle.Unit, aSearchString))
            {
                return true;
            }
            if (DoSearchText(myArticle.InternalDescription, aSearchString))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empty fields never match. Otherwise the test is an upper-cased substring check against
        /// the query.
        /// </summary>
        private bool DoSearchText(string item, string aSearchString)
        {
            if (string.IsNullOrEmpty(item))
            {
                return false;
            }

            if (!string.IsNullOrEmpty(item))
            {
                if (item.ToUpper() == aSearchString || item.ToUpper().Contains(aSearchString))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
