/*
 * Data shapes for a marketplace search: one result holds a list of offers, each with its title,
 * condition, optional price, links, installment plan and attribute values.
 */
using System;
using System.Collections.Generic;

namespace BraroVo.Models
{
    /// <summary>
    /// Marketplace offers found for a search text.
    /// </summary>
    public class MercadoLivreResult
    {
        public List<Result> Results { get; set; }
    }

    /// <summary>
    /// One marketplace offer.
    /// </summary>
    public class Result
    {
        public string Title { get; set; }
        public string Condition { get; set; }
        /// <summary>
        /// Null when an offer has no price; ModalMercadoLivre orders by it, and OrderBy puts null
        /// before every number.
        /// </summary>
        public decimal? Price { get; set; }
        public Uri Thumbnail { get; set; }
        public Uri Permalink { get; set; }
        public Installments Installments { get; set; }
        public List<ResultAttribute> Attributes { get; set; }
    }

    public class Installments
    {
        public int Quantity { get; set; }
        public decimal Amount { get; set; }
    }

    public class ResultAttribute
    {
        public string ValueName { get; set; }
    }
}
