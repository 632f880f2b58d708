/*
 * Holds the relation names that label links on a catalog part entry, so other code can tell what
 * kind of link it is reading. Kinds that arrive under more than one spelling get an array of
 * accepted spellings, plus a single canonical name taken from the array's first element. The
 * remaining kinds are plain single strings. All values are lower case, and several contain spaces,
 * so they are meant to be compared as whole strings.
 */
namespace elraRo.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public static class RelationshipTransformer
    {
        /// <summary>
        /// Accepted spellings for a 2D design link. Index 0 doubles as the canonical name below, so
        /// new aliases go after it.
        /// </summary>
        public static readonly string[] PART_ATOM_ENTRY_LINK_DESIGN_2D_VALUES = new[] { "design-2d", "2d-design" };
        /// <summary>
        /// Static initializers run in text order, so each canonical field must stay below its
        /// array. Moved above it, the field would read a null array and the type initializer would
        /// throw.
        /// </summary>
        public static readonly string PART_ATOM_ENTRY_LINK_DESIGN_2D = PART_ATOM_ENTRY_LINK_DESIGN_2D_VALUES[0];

        public static readonly string[] PART_ATOM_ENTRY_LINK_DESIGN_3D_VALUES = new[] { "design-3d", "3d-design" };
        public static readonly string PART_ATOM_ENTRY_LINK_DESIGN_3D = PART_ATOM_ENTRY_LINK_DESIGN_3D_VALUES[0];

        /// <summary>
        /// Three spellings count as a specification link, and the canonical name is "spec".
        /// </summary>
        public static readonly string[] PART_ATOM_ENTRY_LINK_SPECIFICATION_VALUES = new[] { "spec", "document", "3-part specification" };
        public static readonly string PART_ATOM_ENTRY_LINK_SPECIFICATION = PART_ATOM_ENTRY_LINK_SPECIFICATION_VALUES[0];

        public static readonly string[] PART_ATOM_ENTRY_LINK_BROCHURE_VALUES = new[] { "brochure", "product brochure" };
        public static readonly string PART_ATOM_ENTRY_LINK_BROCHURE = PART_ATOM_ENTRY_LINK_BROCHURE_VALUES[0];

        public static readonly string[] PART_ATOM_ENTRY_LINK_MANUF_LOGO_VALUES = new[] { "manuflogo", "logo" };
        public static readonly string PART_ATOM_ENTRY_LINK_MANUF_LOGO = PART_ATOM_ENTRY_LINK_MANUF_LOGO_VALUES[0];

        /// <summary>
        /// The thumbnail kind follows the same pattern: "thumb" is canonical and "thumbnail" is its
        /// alias.
        /// </summary>
        public static readonly string[] PART_ATOM_ENTRY_LINK_THUMB_VALUES = new[]{"thumb", "thumbnail"};
        public static readonly string PART_ATOM_ENTRY_LINK_THUMB = PART_ATOM_ENTRY_LINK_THUMB_VALUES[0];
        
        /// <summary>
        /// A single name with no alias array. "design-2d" and "design-3d" above are separate values
        /// that never equal it.
        /// </summary>
        public static readonly string PART_ATOM_ENTRY_LINK_DESIGN = "design";
        public static readonly string PART_ATOM_ENTRY_LINK_WEB = "web";
        /// <summary>
        /// "self", "alternate", "related" and "via" are standard Atom link relation names, unlike
        /// the catalog-specific names around them.
        /// </summary>
        public static readonly string PART_ATOM_ENTRY_LINK_SELF = "self";
        public static readonly string PART_ATOM_ENTRY_LINK_ALTERNATE = "alternate";
        public static readonly string PART_ATOM_ENTRY_LINK_THUMBHOSTED = "thumbhosted";
        public static readonly string PART_ATOM_ENTRY_LINK_MANUFLOGOHOSTED = "manuflogohosted";
        public static readonly string PART_ATOM_ENTRY_LINK_IDROP = "idrop";
        /// <summary>
        /// These document kinds are multi-word names with spaces and have no aliases.
        /// </summary>
        public static readonly string PART_ATOM_ENTRY_LINK_SOFT_SUPPORT_GUIDE = "software support guide";
        public static readonly string PART_ATOM_ENTRY_LINK_PRODUCT_CATALOG = "product catalog";
        public static readonly string PART_ATOM_ENTRY_LINK_OPERATING_INSTRUCTIONS = "operating instructions";
        public static readonly string PART_ATOM_ENTRY_LINK_PARTS_AND_ACCESS_INFO = "parts and accessories information";
        public static readonly string PART_ATOM_ENTRY_LINK_MAINTENANCE_INSTR = "maintenance instructions";
        public static readonly string PART_ATOM_ENTRY_LINK_PRODUCT_SUPPORT_INFO = "product support information";
        public static readonly string PART_ATOM_ENTRY_LINK_MAINTENANCE_AND_INST_INSTR = "maintenance and installation instructions";
        public static readonly string PART_ATOM_ENTRY_LINK_WARRANTY_INFORMATION = "warranty information";
        public static readonly string PART_ATOM_ENTRY_LINK_MSDS = "msds";
        public static readonly string PART_ATOM_ENTRY_LINK_INSTALLATION_INTR = "installation instructions";
        public static readonly string PART_ATOM_ENTRY_LINK_TECH_DATA_SHEET = "technical data sheet";
        public static readonly string PART_ATOM_ENTRY_LINK_MANUF_WEB = "manufweb";
        public static readonly string PART_ATOM_ENTRY_LINK_CONFIGURATOR = "configurator";
        public static readonly string PART_ATOM_ENTRY_LINK_VIA = "via";
        public static readonly string PART_ATOM_ENTRY_LINK_RELATED = "related";
        public static readonly string PART_ATOM_ENTRY_LINK_UNKNOWN = "unknown";
    }
}
