using RALVELIX.ProcessDensity.Interface;
using RALVELIX.ProcessDensity.Model;
using System.Collections.Generic;

namespace RALVELIX.ProcessDensity.DAO
{
    public partial class DAOgasData : IGasData
    {
        private readonly List<GasData> _lstGasRelation = [ 
            new GasData(66.4, 0.23, 0.5533, 16.056, -12.05,12.25,250),
			new GasData(0.0, 0.00, 0.0000, 0.000, 0.00, 0.00, 0)
        ];
    }
}
