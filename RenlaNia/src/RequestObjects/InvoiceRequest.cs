/*
 * Holds an invoice for a request, either filled directly or converted from an invoice response.
 * The converting constructor turns the response's nullable fields into plain values, copying each
 * one only when it has a value, and rebuilds articles and each contact role through the
 * ArticleRequest and ContactRequest constructors. The settings dictionary is the only nested
 * collection passed on as the same reference rather than rebuilt.
 */
using RenlaNia.Enums;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Faktura förfrågningsklass
	/// </summary>
    [Serializable]
    public class InvoiceRequest {
        public int Id { get; set; }
        public DateTime InvoiceDate { get; set; }
        public DateTime DueDate { get; set; }
        public int InvoiceType { get; set; }
        public ContactRequest Seller { get; set; }
        public string FreeText { get; set; }
        public string ReceiverId { get; set; }
        public ContactRequest Customer { get; set; }
        public ContactRequest ReferenceInternal { get; set; }
        public ContactRequest ReferenceExternal { get; set; }
        public List<ArticleRequest> Articles { get; set; }
        public Dictionary<string, string> Settings { get; set; }
        public SentInvoiceStatus Status { get; set; }
        public int Type { get; set; }

        public InvoiceRequest() {

        }
        public InvoiceRequest(InvoiceResponse aResponse) {
            this.InvoiceDate = aResponse.InvoiceDate;
            if (aResponse.Articles != null) {
                this.Articles = new List<ArticleRequest>();
                foreach (ArticleResponse article in aResponse.Articles) {
                    this.Articles.Add(new ArticleRequest(article));
                }
            }
            if (aResponse.Customer!=null) {
                this.Customer = new ContactRequest(aResponse.Customer);
            }
            // An explicit due date wins; otherwise the due date is the invoice date plus
            // ExpireDays, so 10 expire days put it 10 days after the invoice date. With neither,
            // DueDate stays DateTime.MinValue.
            if (aResponse.DueDate.HasValue) {
                this.DueDate = aResponse.DueDate.Value;
            } else if (aResponse.ExpireDays.HasValue) {
                this.DueDate = aResponse.InvoiceDate.AddDays(aResponse.ExpireDays.Value);
            }
            this.FreeText = aResponse.FreeText;
            // Id, InvoiceType and Status each keep their defaults, 0 or the enum's zero value,
            // when the response field is null.
            if (aResponse.Id.HasValue) {
                this.Id = aResponse.Id.Value;
            }
            if (aResponse.InvoiceType.HasValue) {
                this.InvoiceType = aResponse.InvoiceType.Value;
            }
            if (aResponse.ReferenceExternal != null) {
                this.ReferenceExternal = new ContactRequest(aResponse.ReferenceExternal);
            }
            if (aResponse.ReferenceInternal != null) {
                this.ReferenceInternal = new ContactRequest(aResponse.ReferenceInternal);
            }
            if (aResponse.Seller != null) {
                this.Seller = new ContactRequest(aResponse.Seller);
            }
            // Shares the same dictionary instance, so changing entries through one object changes
            // them on the other.
            this.Settings = aResponse.Settings;
            if (aResponse.Status.HasValue) {
                this.Status = aResponse.Status.Value;
            }
        }
    }
}
