namespace RenlaNia.ResponseObjects
{
    public class ExtraRowResponse
    {
        /// <summary>
        /// Belopp
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 3-4 siffrigt konto i kundens kontoplan
        /// </summary>
        public ObjectResponse Account { get; set; }

        /// <summary>
        /// Beskrivning
        /// </summary>
        public string Description { get; set; }
    }
}
