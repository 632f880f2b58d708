/*
 * RelationshipTransformer defines the rel string vocabulary that Link translates to and from its
 * Relationship enum. Kinds with several accepted spellings have an array of inputs plus a scalar
 * canonical value, which is the array's first element. The other kinds have one string that serves
 * for both input and output. Every value is lowercase because Link lowercases its input and then
 * matches the arrays exactly.
 */
namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public static class RelationshipTransformer
    {
        /// <summary>
        /// The order of entries matters: index 0 is what the reverse translation emits, so
        /// reordering changes the output.
        /// </summary>
        public static readonly string[] PART_ATOM_ENTRY_LINK_DESIGN_2D_VALUES = new string[] {
            "design-2d",
            "2d-design"
        };
        /// <summary>
        /// Static initializers run in textual order, so each scalar must stay below its array;
        /// moved above it, the array would still be null and type initialization would throw.
        /// </summary>
        public static readonly string PART_ATOM_ENTRY_LINK_DESIGN_2D = PART_ATOM_ENTRY_LINK_DESIGN_2D_VALUES[0];

        public static readonly string[] PART_ATOM_ENTRY_LINK_DESIGN_3D_VALUES = new string[] {
            "design-3d",
            "3d-design"
        };
        public static readonly string PART_ATOM_ENTRY_LINK_DESIGN_3D = PART_ATOM_ENTRY_LINK_DESIGN_3D_VALUES[0];
        
        /// <summary>
        /// Inputs "document" and "3-part specification" both count as a specification but come back
        /// out as "spec".
        /// </summary>
        public static readonly string[] PART_ATOM_ENTRY_LINK_SPECIFICATION_VALUES = new string[] {
            "spec",
            "document",
            "3-part specification"
        };
        public static readonly string PART_ATOM_ENTRY_LINK_SPECIFICATION = PART_ATOM_ENTRY_LINK_SPECIFICATION_VALUES[0];
        
        public static readonly string[] PART_ATOM_ENTRY_LINK_BROCHURE_VALUES = new string[] { 
            "brochure",
            "product brochure"
        };
        public static readonly string PART_ATOM_ENTRY_LINK_BROCHURE = PART_ATOM_ENTRY_LINK_BROCHURE_VALUES[0];
        
        /// <summary>
        /// A bare "logo" is read as a manufacturer logo. The separate hosted-logo kind below is
        /// matched on its own string.
        /// </summary>
        public static readonly string[] PART_ATOM_ENTRY_LINK_MANUF_LOGO_VALUES = new string[] { 
            "manuflogo",
            "logo"
        };
        public static readonly string PART_ATOM_ENTRY_LINK_MANUF_LOGO = PART_ATOM_ENTRY_LINK_MANUF_LOGO_VALUES[0];
        
        /// <summary>
        /// Both "thumb" and "thumbnail" are accepted as input. Output is always "thumb".
        /// </summary>
        public static readonly string[] PART_ATOM_ENTRY_LINK_THUMB_VALUES = new string[] { 
            "thumb",
            "thumbnail"
        };
        public static readonly string PART_ATOM_ENTRY_LINK_THUMB = PART_ATOM_ENTRY_LINK_THUMB_VALUES[0];

        /// <summary>
        /// Plain "design" is a single value. The 2D and 3D spellings have their own arrays, and
        /// none of them overlap.
        /// </summary>
        public static readonly string PART_ATOM_ENTRY_LINK_DESIGN = "design";

        public static readonly string PART_ATOM_ENTRY_LINK_WEB = "web";
        public static readonly string PART_ATOM_ENTRY_LINK_SELF = "self";
        public static readonly string PART_ATOM_ENTRY_LINK_ALTERNATE = "alternate";
        public static readonly string PART_ATOM_ENTRY_LINK_THUMBHOSTED = "thumbhosted";
        public static readonly string PART_ATOM_ENTRY_LINK_MANUFLOGOHOSTED = "manuflogohosted";
        public static readonly string PART_ATOM_ENTRY_LINK_IDROP = "idrop";
        /// <summary>
        /// Multi-word values are matched as whole strings after only the ends are trimmed. Inner
        /// spacing must therefore match exactly: "software  support guide" with two spaces becomes
        /// UNKNOWN.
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
        /// <summary>
        /// Only the reverse translation produces this value. An incoming "unknown" reaches UNKNOWN
        /// through the fallthrough, not through a comparison.
        /// </summary>
        public static readonly string PART_ATOM_ENTRY_LINK_UNKNOWN = "unknown";
    }
}
