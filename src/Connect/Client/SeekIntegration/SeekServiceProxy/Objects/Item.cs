/*
 * Describes a catalogue item that is either a single part or a family, with its manufacturer,
 * suppliers, typed part numbers, ratings, attributes and child items. Both constructors make sure
 * that Manufacturer and every collection property are non-null, so callers can enumerate them
 * without checking. Id and Title stay as supplied and may be null. ModelNumber is read from the
 * part-number dictionary rather than stored separately.
 */
using System;
using System.Collections.Generic;

namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public class Item
    {
        /// <summary>
        /// Starts an empty item. Type takes the enum default, Part (0), and Id and Title remain
        /// null.
        /// </summary>
        public Item()
        {
            this.Manufacturer = string.Empty;
            this.Suppliers = new List<string>();
            this.PartNumbers = new Dictionary<PartNumberType, string>();
            this.Ratings = new Dictionary<string, string>();
            this.NormalizedAttributes = new List<NormalizedAttribute>();
            this.Parts = new List<Item>();
        }

        /// <summary>
        /// The lists and dictionaries passed in are assigned directly, not copied, so later changes
        /// by the caller show up in this item. Each null argument is replaced with an empty
        /// collection or an empty string.
        /// </summary>
        public Item(ItemType type, string id, string manufacturer, List<string> suppliers, Dictionary<PartNumberType, string> partNumbers,
                    Dictionary<string, string> ratings, string title, List<NormalizedAttribute> normalizedAttributes, List<Item> parts)
        {
            this.Type = type;
            this.Id = id;
            this.Manufacturer = manufacturer == null ? string.Empty : manufacturer;
            this.Suppliers = suppliers == null ? new List<string>() : suppliers;
            this.PartNumbers = partNumbers == null ? new Dictionary<PartNumberType, string>() : partNumbers;
            this.Ratings = ratings == null ? new Dictionary<string, string>() : ratings;
            this.Title = title;
            this.NormalizedAttributes = normalizedAttributes == null ? new List<NormalizedAttribute>() : normalizedAttributes;
            this.Parts = parts == null ? new List<Item>() : parts;
        }

        /// <summary>
        /// Returns the part number stored under the Manufacturer key, or null when there is none.
        /// For example, PartNumbers containing only a Supplier entry yields null.
        /// </summary>
        public string ModelNumber
        {
            get
            {
                if (this.PartNumbers.ContainsKey(PartNumberType.Manufacturer))
                {
                    return this.PartNumbers[PartNumberType.Manufacturer];
                }
                else
                {
                    return null;
                }
            }
        }

        public ItemType Type { get; set; }

        public string Id { get; set; }

        public string Manufacturer { get; set; }

        /// <summary>
        /// The setters are private, so the collection instances change only in the constructors,
        /// but their contents can still be modified by any holder.
        /// </summary>
        public List<string> Suppliers { get; private set; }

        public Dictionary<PartNumberType, string> PartNumbers { get; private set; }

        public Dictionary<string,string> Ratings { get; private set; }

        public List<NormalizedAttribute> NormalizedAttributes { get; private set; }

        public List<Item> Parts { get; private set; }

        public string Title { get; set; }

        public enum ItemType
        {
            Part = 0,
            Family = 1,
        }

        /// <summary>
        /// The keys of PartNumbers. ModelNumber reads only the Manufacturer key.
        /// </summary>
        public enum PartNumberType
        {
            Manufacturer = 0,
            Supplier = 1,
            Aggregator = 2,
            User = 3,
            Author = 4,
        }
    }
}
