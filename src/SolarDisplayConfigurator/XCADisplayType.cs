using System;
using System.Collections.Generic;
using SafetyDisplayConfigurator.XCAType;

namespace SolarDisplayConfigurator
{    
    /// <summary>
    /// Collect the variables found in one external XCA decoder file a section.
    /// </summary>
    /// <remarks>
    /// A XCA Display Type (in this case "Activator Stop") can implement several
    /// "Display Option"s (here "Standard", "Compact", "SIL2").
    /// </remarks>
    public class XCADisplayType
    {
        public const int AUTO_DEC_DIGITS = -1;
        public const int MAX_DIGITS = 255;

        /// <summary>
        /// Defined on construction.
        /// </summary>
        public int Lines { get; private set; }
        
        public string XCBoardId { get; set; }

        public int Id { get; set; }

        public double BrightnessCorrection { get; set; }

        private Dictionary<int, XCADispVar> _variables = new Dictionary<int, XCADispVar>();

        /// <summary>
        /// Lines bounds every later line index; zero lines allows no variables.
        /// </summary>
        public XCADisplayType(int lines)
        {
            if(lines < 0) { throw new ArgumentOutOfRangeException("lines"); }

            this.Lines = lines;
            this.XCBoardId = "";
            this.Id = -1;
            // -1 marks BrightnessCorrection as not defined.
            this.BrightnessCorrection = -1; // Not defined
        }
        
        public void AddVariable(XCAVariableType varType, int digits, int line, int source)
        {
            if ((line < 0) || (line >= this.Lines))
            {
                throw new ArgumentException("line");
            }

            // Adding to a line that is already used replaces the earlier variable.
            if (this._variables.ContainsKey(line))
        	{
        		this._variables.Remove(line);
        	}
        	
        	this._variables.Add(line, new XCADispVar(varType, digits, line, source));
        }
        
        public XCADispVar GetVariable(int line)
        {
            if(line < 0) { throw new ArgumentOutOfRangeException("line"); }
            // Lines past the end give null rather than an exception, while negative ones throw; an
            // unused line also gives null.
            if (line >= Lines) { return null; }

            XCADispVar var = null;
        	this._variables.TryGetValue(line, out var); 
        	return var;
        }
    }
}
