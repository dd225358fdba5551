/*
 * Turns either a sent-invoice response or a received-invoice response into one list row with
 * shared fields, so both kinds can be shown, searched and labelled alike. Each constructor fills
 * the common fields and keeps its source response while the other response property stays null.
 * The two label methods use that null to tell the kinds apart. They map status and delivery type
 * to fixed Swedish display texts and fall back to the server's own text for values they do not
 * map. SearchMe gives a case-insensitive substring filter over the row's text fields and its
 * amount.
 */
using RenlaNia.Enums;
using RenlaNia.ResponseObjects;
using System;
using System.Windows.Controls;

namespace Obdalix.Models.Invoice
{
    public class InvoiceItem
    {
        public Grid myGrid{ get; set; }

        public int Id { get; set; }

        public string InvoiceNumber { get; set; }

        public string Name { get; set; }

        public string Number { get; set; }

        public string ContactId { get; set; }

        public decimal Amount { get; set; }

        public decimal VAT { get; set; }

        public decimal NetAmount { get; set; }

        public SentInvoiceStatus SentStatus { get; set; }

        public ReceivedInvoiceStatus ReceivedStatus { get; set; }

        public string StatusAsString { get; set; }

        public DateTime InvoiceDate { get; set; }

        public DateTime DueDate { get; set; }

        public DateTime? HandleDate { get; set; }

        public int? Reminders { get; set; }
        public int? Collection { get; set; }

        public InvoiceResponse myInvoiceResponse { get; set; }

        public ReceivedInvoiceResponse myReceivedInvoiceResponse { get; set; }

        public InvoiceItem()
        {

        }

        /// <summary>
        /// A missing total or tax becomes 0 here, so later arithmetic never sees a null.
        /// </summary>
        public InvoiceItem(InvoiceResponse response)
        {
            Id = response.Id.Value;
            if (response.TotalAmount != null)
            {
                Amount = response.TotalAmount.Value;
            }
            else
            {
                Amount = 0;
            }
            ContactId = response.Customer.Id;
            InvoiceDate = response.InvoiceDate;
            // Without a due date, the invoice counts as due on its invoice date.
            if (response.DueDate.HasValue)
            {
                DueDate = response.DueDate.Value;
            }
            else
            {
                DueDate = InvoiceDate;
            }
            InvoiceNumber = response.InvoiceNumber;
            Name = response.Customer.Name;
            Number = response.Customer.Number;
            // A null status leaves SentStatus at the enum's default value, while StatusAsString
            // still carries the server's text.
            if (response.Status != null)
            {
                SentStatus = response.Status.Value;
            }
            StatusAsString = response.StatusAsString;
            HandleDate = response.SendDate;
            if (response.Tax != null)
            {
                VAT = response.Tax.Value;
            }
            else
            {
                VAT = 0;
            }

            // Net is derived, not read. A total of 1250 with tax 250 gives NetAmount 1000, and
            // with no tax the net equals the total.
            NetAmount = Amount - VAT;
            Reminders = response.Reminders;
            Collection = response.Collection;
            // Keeping the response marks this row as a sent invoice for the label methods below.
            myInvoiceResponse = response;
        }

        /// <summary>
        /// Amounts, dates and status from a received invoice are assigned directly with no null
        /// fallback. SentStatus and myInvoiceResponse stay at their defaults.
        /// </summary>
        public InvoiceItem(ReceivedInvoiceResponse response)
        {
            Id = response.Id;
            Amount = response.TotalAmount;
            ContactId = response.Supplier.Id;
            InvoiceDate = response.InvoiceDate;
            DueDate = response.DueDate;
            InvoiceNumber = response.InvoiceNumber;
            Name = response.Supplier.Name;
            Number = response.Supplier.Number;
            ReceivedStatus = response.Status;
            StatusAsString = response.StatusAsString;
            HandleDate = response.ReceivedDate;
            VAT = response.Tax;
            // Same derivation as for sent invoices: total minus tax.
            NetAmount = Amount - VAT;
            Reminders = response.Reminders;
            Collection = response.Collection;

            // Keeping the response marks this row as received for the label methods. HandleDate
            // here is the receipt date rather than a send date.
            myReceivedInvoiceResponse = response;
        }

        /// <summary>
        /// Picks the switch by which source response is set, checking the sent one first. A status
        /// without a Swedish label, or a row built with the empty constructor, returns
        /// StatusAsString unchanged.
        /// </summary>
        public string GetInvoiceStatusString()
        {
            string rtnValue = this.StatusAsString;

            if (this.myInvoiceResponse != null)
            {
                switch (this.SentStatus)
                {
                    case SentInvoiceStatus.Created:
                        return "Ej skickad";

                    case SentInvoiceStatus.Sent:
                        return "Skickad";

                    case SentInvoiceStatus.Received:
                        return "Mottagen";

                    case SentInvoiceStatus.ReceiverRead:
                        return "Läst av mottagaren";

                    case SentInvoiceStatus.BookKeept:
                        return "Bokförd";

                    case SentInvoiceStatus.PartlyPaid:
                        return "Delbetald";

                    case SentInvoiceStatus.Paid:
                        return "Betald";

                    default:
                        break;
                }
            }
            else if (this.myReceivedInvoiceResponse != null)
            {
                // Received invoices have no created or sent state but add a scan-received state.
                switch (this.ReceivedStatus)
                {
                    case ReceivedInvoiceStatus.ScanReceived:
                        return "Mottagen via scanning";

                    case ReceivedInvoiceStatus.Received:
                        return "Mottagen";

                    case ReceivedInvoiceStatus.Read:
                        return "Läst av mottagaren";

                    case ReceivedInvoiceStatus.BookKeept:
                        return "Bokförd";

                    case ReceivedInvoiceStatus.PartlyPaid:
                        return "Delbetald";

                    case ReceivedInvoiceStatus.Paid:
                        return "Betald";
                    default:
                        break;
                }
            }

            return rtnValue;
        }

        /// <summary>
        /// Returns a Swedish label for how a sent invoice was delivered or how a received one
        /// arrived. It falls back to the server's text for unmapped types.
        /// </summary>
        public string GetInvoiceSendReceivedTypeString()
        {
            string rtnValue=""; 
            if (this.myInvoiceResponse != null)
            {
                // When a sent invoice has no send type, control falls through to the received
                // check. That check finds null, so the result stays the empty string.
                if (this.myInvoiceResponse.SendType != null)
                {
                    rtnValue = myInvoiceResponse.SendTypeAsString;
                    switch (this.myInvoiceResponse.SendType.Value)
                    {
                        case InvoiceSendType.Email:
                            return "Epost";
                        
                        case InvoiceSendType.Factoring:
                            return "Fakturaköp";

                        case InvoiceSendType.Internal:
                            return "DorleNor";

                        case InvoiceSendType.Manually:
                            return "Utskrift";

                        // Two send types share one label here, and the received switch below pairs
                        // its types the same way.
                        case InvoiceSendType.DorleNorFactoring:
                        case InvoiceSendType.PromikFinansFactoringWithTelephone:
                            return "PromikFinans fakturaköp";

                        case InvoiceSendType.PromikFinansReminderManagement:
                            return "PromikFinans påminnelsehantering";

                        case InvoiceSendType.DorleNorInvoiceService:
                        
                            return "PromikFinans fakturaservice";

                        case InvoiceSendType.SwedishPost:
                        
                            return "Svenska posten";
                        default:
                            // Unmapped send types return SendTypeAsString, which was set just
                            // above.
                            return rtnValue;
                    }
                }


                


            }
            if (this.myReceivedInvoiceResponse != null)
            {
                // This is set before the switch so that the default case returns the server's text
                // for unmapped received types.
                rtnValue = this.myReceivedInvoiceResponse.ReceivedTypeAsString;
                switch (this.myReceivedInvoiceResponse.ReceivedType)
                {
                    case InvoiceReceivedType.Internal:
                        return "DorleNor";
                    
                    case InvoiceReceivedType.DorleNorFactoring:
                    case InvoiceReceivedType.PromikFinansFactoringWithTelephone:
                        return "PromikFinans fakturaköp";

                    case InvoiceReceivedType.PromikFinansReminderManagement:
                        return "PromikFinans påminnelsehantering";

                    case InvoiceReceivedType.DorleNorInvoiceService:
                        return "PromikFinans fakturaservice";

                    case InvoiceReceivedType.Scancloud:
                        return "Scancloud";

                    case InvoiceReceivedType.Uploaded:
                        return "Uppladdad";
                    
                    default:
                        break;
                }
            }


            // Reached with the empty string when neither response is set.
            return rtnValue;
        }

        /// <summary>
        /// Upper-cases the query once so that each field comparison ignores case. A null or empty
        /// query becomes empty, which every non-empty field contains, so the row then matches.
        /// </summary>
        public bool SearchMe(string aSearchString)
        {
            if(string.IsNullOrEmpty(aSearchString)) { aSearchString = ""; }

            aSearchString = aSearchString.ToUpper();

            if (DoSearchText(this.Name, aSearchString))
            {
                return true;
            }
            if (DoSearchText(this.Number, aSearchString))
            {
                return true;
            }
            if (DoSearchText(this.InvoiceNumber, aSearchString))
            {
                return true;
            }
            if (DoSearchText(this.StatusAsString, aSearchString))
            {
                return true;
            }
            // The amount is matched as text in the current culture's format. Under a
            // comma-separator culture, 1250.5 reads as 1250,5, so a query of 50 matches but 1250.5
            // does not.
            if (DoSearchText(Convert.ToString(this.Amount), aSearchString))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empty or null fields never match. Otherwise the field is upper-cased and tested for
        /// containing the query, which is already upper-cased.
        /// </summary>
        private bool DoSearchText(string item, string aSearchString)
        {
            if(string.IsNullOrEmpty(item))
            {
                return false;
            }

            if(!string.IsNullOrEmpty(item))
            {
                if(item.ToUpper() == aSearchString || item.ToUpper().Contains(aSearchString))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
