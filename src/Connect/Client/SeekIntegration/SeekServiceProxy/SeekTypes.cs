/*
 * Holds XML namespace constants and the search-condition type used to build SEEK queries. A
 * condition pairs a property name with a value and a boolean operator that defaults to AND. The
 * nested Properties class lists the property names a condition can target.
 */
using System.Collections.Generic;

namespace Connect.Client.SeekIntegration.SeekServiceProxy
{
    static class Namespaces
    {
        public static readonly string PART_ATOM = "http://www.w3.org/2005/Atom";
        public static readonly string ADSK_PART_ATOM = "urn:schemas-autodesk-com:partatom";
    }

    public class SeekSearchCondition
    {
        public string Property { get; private set; }
        public string Value { get; private set; }
        public BooleanOperator Operator { get; private set; }
        /// <summary>
        /// Both constructors leave this null, and the private setter means nothing outside this
        /// class can fill it.
        /// </summary>
        public List<SeekSearchCondition> Conditions { get; private set; }

        /// <summary>
        /// Uses AND as the operator. It matches the three-argument constructor called with
        /// BooleanOperator.AND.
        /// </summary>
        public SeekSearchCondition(string property, string value)
        {
            Property = property;
            Value = value;
            Operator = BooleanOperator.AND;
            Conditions = null;
        }

        public SeekSearchCondition(string property, string value, BooleanOperator op)
        {
            Property = property;
            Value = value;
            Operator = op;
            Conditions = null;
        } 

        public enum BooleanOperator
        {
            AND,
            OR,
        }

        static public class Properties
        {
            public static readonly string Category = "category";
            public static readonly string Manufacturer = "manufacturer";
            public static readonly string Catalog = "catalog";
            public static readonly string Filetype = "filetype";
        }
    } 
}
