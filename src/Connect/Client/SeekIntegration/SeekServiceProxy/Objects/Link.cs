/*
 * Link models one link of a returned entry: its target Href, its relationship string Rel, its MIME
 * Type and some descriptive fields, with optional child Links nested below it.
 * EstablishDownloadPath walks that tree depth-first and gives every link a local file path under
 * one root folder. The file name is built from the link's Title, a hash of its Href and an
 * extension that MIMEConstants looks up from its Type. The Relationship enum and the two private
 * TranslateRelationship overloads convert between raw rel strings and enum values, using the
 * vocabulary defined in RelationshipTransformer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public class Link
    {
        /// <summary>
        /// UNKNOWN is what the string-to-enum translation returns for an empty or unmatched rel.
        /// FEEDLOGO has no matching string constant, so neither translation produces it, and the
        /// reverse translation turns it into the unknown string.
        /// </summary>
        public enum Relationship
        {
            WEB,
            THUMB,
            SPEC,
            DESIGN,
            DESIGN2D,
            DESIGN3D,
            BROCHURE,
            MANUFWEB,
            MANUFLOGO,
            SELF,
            ALTERNATE,
            UNKNOWN,
            THUMBHOSTED,
            MANUFLOGOHOSTED,
            FEEDLOGO,
            IDROP,
            SOFTWARE_SUPPORT_GUIDE,
            PRODUCT_CATALOG,
            OPERATING_INSTRUCTIONS,
            PARTS_AND_ACCESSORIES_INFO,
            MAINTENANCE_INSTRUCTIONS,
            PRODUCT_SUPPORT_INFORMATION,
            MAINTENANCE_AND_INSTALLATION_INSTRUCTIONS,
            WARRANTY_INFORMATION,
            MSDS,
            INSTALLATION_INSTRUCTIONS,
            TECHNICAL_DATA_SHEET,
            CONFIGURATOR,
            VIA,
            RELATED,
        }

        /// <summary>
        /// Href must be non-null before EstablishDownloadPath runs, because its hash code goes into
        /// the file name.
        /// </summary>
        public string Href { get; set; }
        /// <summary>
        /// Raw relationship text as received; it is not normalized when assigned, only inside
        /// TranslateRelationship.
        /// </summary>
        public string Rel { get; set; }
        /// <summary>
        /// MIME type string; EstablishDownloadPath turns it into the file extension and GetFileType
        /// inspects it.
        /// </summary>
        public string Type { get; set; }
        public string DisplayType { get; set; }
        public long Size { get; set; }
        public string Title { get; set; }
        public string Product { get; set; }
		public string ThumbnailFile { get; set; }		

        /// <summary>
        /// Null until EstablishDownloadPath has been called on this link or on any ancestor whose
        /// Links list contains it.
        /// </summary>
        public string DownloadPath { get; private set; }

        /// <summary>
        /// May be null, which means the link has no children; EstablishDownloadPath recurses into
        /// each entry.
        /// </summary>
        public List<Link> Links { get; set; }

        /// <summary>
        /// Children get their paths before the parent, and every level receives the same rootPath,
        /// so the whole tree lands flat in one folder instead of in subfolders. Type must be
        /// non-empty: GetMIMEDisplayName returns null for it, and the ToLowerInvariant call would
        /// then throw.
        /// </summary>
        public void EstablishDownloadPath(string rootPath)
        {
            if (Links != null)
            {
                foreach (Link link in Links)
                {
                    link.EstablishDownloadPath(rootPath);
                }
            }

            // For example, Title "Base Cabinet", an Href hash of -12345 and Type "application/pdf"
            // give "Base Cabinet -12345.pdf". A Type missing from the map gives the extension
            // "unknown". A null Title formats as empty, which leaves a leading space.
            string filename = string.Format("{0} {1}.{2}", this.Title, this.Href.GetHashCode(), MIMEConstants.GetMIMEDisplayName(this.Type).ToLowerInvariant());

            // The filter runs on the finished name, so the title, hash and extension are all
            // cleaned. For example, "A/B: Plan" becomes "AB Plan" wherever the platform forbids
            // those characters. rootPath is not filtered.
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                filename = filename.Replace(invalidChar.ToString(), string.Empty);
            }

            this.DownloadPath = Path.Combine(rootPath, filename);
        }

        /// <summary>
        /// Only the exact type "application/dwg", in any letter case, yields "dwg". Every other
        /// type returns an empty string, including the other DWG aliases listed in MIMEConstants. A
        /// null Type throws.
        /// </summary>
        public string GetFileType()
        {
            string type = this.Type.ToLower();
            switch (type)
            {
                case "application/dwg":
                    return "dwg";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins. For example, " Thumbnail "
        /// becomes "thumbnail", which is found in the thumb array, so the result is THUMB.
        /// </summary>
        private Relationship TranslateRelationship(string rel)
        {
            if (string.IsNullOrEmpty(rel))
            {
                return Relationship.UNKNOWN;
            }

            // The input is lowercased and trimmed first because the array checks use Contains,
            // which compares exactly. Those lookups only match because every array entry is
            // lowercase. The single-value checks compare without regard to case in any event.
            rel = rel.ToLowerInvariant().Trim();

            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_WEB, true) == 0)
            {
                return Relationship.WEB;
            }
            if (RelationshipTransformer.PART_ATOM_ENTRY_LINK_THUMB_VALUES.Contains(rel))
            {
                return Relationship.THUMB;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_DESIGN, true) == 0)
            {
                return Relationship.DESIGN;
            }
            if (RelationshipTransformer.PART_ATOM_ENTRY_LINK_DESIGN_2D_VALUES.Contains(rel))
            {
                return Relationship.DESIGN2D;
            }
            if (RelationshipTransformer.PART_ATOM_ENTRY_LINK_DESIGN_3D_VALUES.Contains(rel))
            {
                return Relationship.DESIGN3D;
            }
            if (RelationshipTransformer.PART_ATOM_ENTRY_LINK_SPECIFICATION_VALUES.Contains(rel))
            {
                return Relationship.SPEC;
            }
            if (RelationshipTransformer.PART_ATOM_ENTRY_LINK_BROCHURE_VALUES.Contains(rel))
            {
                return Relationship.BROCHURE;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_MANUF_WEB, true) == 0)
            {
                return Relationship.MANUFWEB;
            }
            if (RelationshipTransformer.PART_ATOM_ENTRY_LINK_MANUF_LOGO_VALUES.Contains(rel))
            {
                return Relationship.MANUFLOGO;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_SELF, true) == 0)
            {
                return Relationship.SELF;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_ALTERNATE, true) == 0)
            {
                return Relationship.ALTERNATE;
            }

            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_THUMBHOSTED, true) == 0)
            {
                return Relationship.THUMBHOSTED;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_MANUFLOGOHOSTED, true) == 0)
            {
                return Relationship.MANUFLOGOHOSTED;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_IDROP, true) == 0)
            {
                return Relationship.IDROP;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_SOFT_SUPPORT_GUIDE, true) == 0)
            {
                return Relationship.SOFTWARE_SUPPORT_GUIDE;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_PRODUCT_CATALOG, true) == 0)
            {
                return Relationship.PRODUCT_CATALOG;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_OPERATING_INSTRUCTIONS, true) == 0)
            {
                return Relationship.OPERATING_INSTRUCTIONS;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_PARTS_AND_ACCESS_INFO, true) == 0)
            {
                return Relationship.PARTS_AND_ACCESSORIES_INFO;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_MAINTENANCE_INSTR, true) == 0)
            {
                return Relationship.MAINTENANCE_INSTRUCTIONS;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_PRODUCT_SUPPORT_INFO, true) == 0)
            {
                return Relationship.PRODUCT_SUPPORT_INFORMATION;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_MAINTENANCE_AND_INST_INSTR, true) == 0)
            {
                return Relationship.MAINTENANCE_AND_INSTALLATION_INSTRUCTIONS;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_WARRANTY_INFORMATION, true) == 0)
            {
                return Relationship.WARRANTY_INFORMATION;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_MSDS, true) == 0)
            {
                return Relationship.MSDS;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_INSTALLATION_INTR, true) == 0)
            {
                return Relationship.INSTALLATION_INSTRUCTIONS;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_TECH_DATA_SHEET, true) == 0)
            {
                return Relationship.TECHNICAL_DATA_SHEET;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_CONFIGURATOR, true) == 0)
            {
                return Relationship.CONFIGURATOR;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_VIA, true) == 0)
            {
                return Relationship.VIA;
            }
            if (string.Compare(rel, RelationshipTransformer.PART_ATOM_ENTRY_LINK_RELATED, true) == 0)
            {
                return Relationship.RELATED;
            }

            // Any rel string not in the vocabulary, such as "video", ends up here, as does the
            // literal "unknown".
            return Relationship.UNKNOWN;
        }

        /// <summary>
        /// For kinds with several accepted spellings this returns the canonical first entry, so a
        /// round trip normalizes the text: "thumbnail" becomes THUMB, then "thumb". UNKNOWN and
        /// FEEDLOGO both reach the default and give "unknown".
        /// </summary>
        private string TranslateRelationship(Relationship relationship)
        {
             
            switch (relationship)
            {
                case Relationship.WEB:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_WEB;
                case Relationship.THUMB:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_THUMB;
                case Relationship.DESIGN:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_DESIGN;
                case Relationship.DESIGN2D:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_DESIGN_2D;
                case Relationship.DESIGN3D:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_DESIGN_3D;
                case Relationship.SPEC:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_SPECIFICATION;
                case Relationship.BROCHURE:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_BROCHURE;
                case Relationship.MANUFWEB:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_MANUF_WEB;
                case Relationship.MANUFLOGO:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_MANUF_LOGO;
                case Relationship.SELF:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_SELF;
                case Relationship.ALTERNATE:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_ALTERNATE;
                case Relationship.THUMBHOSTED:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_THUMBHOSTED;
                case Relationship.MANUFLOGOHOSTED:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_MANUFLOGOHOSTED;
                case Relationship.IDROP:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_IDROP;
                case Relationship.SOFTWARE_SUPPORT_GUIDE:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_SOFT_SUPPORT_GUIDE;
                case Relationship.PRODUCT_CATALOG:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_PRODUCT_CATALOG;
                case Relationship.OPERATING_INSTRUCTIONS:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_OPERATING_INSTRUCTIONS;
                case Relationship.PARTS_AND_ACCESSORIES_INFO:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_PARTS_AND_ACCESS_INFO;
                case Relationship.MAINTENANCE_INSTRUCTIONS:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_MAINTENANCE_INSTR;
                case Relationship.PRODUCT_SUPPORT_INFORMATION:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_PRODUCT_SUPPORT_INFO;
                case Relationship.MAINTENANCE_AND_INSTALLATION_INSTRUCTIONS:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_MAINTENANCE_AND_INST_INSTR;
                case Relationship.WARRANTY_INFORMATION:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_WARRANTY_INFORMATION;
                case Relationship.MSDS:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_MSDS;
                case Relationship.INSTALLATION_INSTRUCTIONS:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_INSTALLATION_INTR;
                case Relationship.TECHNICAL_DATA_SHEET:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_TECH_DATA_SHEET;
                case Relationship.CONFIGURATOR:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_CONFIGURATOR;
                case Relationship.VIA:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_VIA;
                case Relationship.RELATED:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_RELATED;
                default:
                    return RelationshipTransformer.PART_ATOM_ENTRY_LINK_UNKNOWN;
            }
        }
    }
}
