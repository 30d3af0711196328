// Stand-in for the EDM model of ASP.NET Web API OData v3 (ODataConventionModelBuilder and what GetEdmModel
// returns): the entity sets by name with their CLR types, and the properties left out when a type is written.
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Web.Http.OData.Routing;

namespace System.Web.Http.OData.Builder
{
    public class ODataConventionModelBuilder
    {
        private readonly ODataModel model = new ODataModel();

        public void EntitySet<TEntityType>(string name) where TEntityType : class
        {
            model.EntitySets[name] = typeof(TEntityType);
        }

        public ComplexTypeConfiguration<TComplexType> ComplexType<TComplexType>() where TComplexType : class
        {
            return new ComplexTypeConfiguration<TComplexType>(model);
        }

        public ODataModel GetEdmModel()
        {
            return model;
        }
    }

    public class ComplexTypeConfiguration<TComplexType>
    {
        private readonly ODataModel model;

        internal ComplexTypeConfiguration(ODataModel model)
        {
            this.model = model;
        }

        /// <summary>Leaves the property out when the type is written.</summary>
        public void Ignore<TProperty>(Expression<Func<TComplexType, TProperty>> propertyExpression)
        {
            HashSet<string> ignored;
            if (!model.Ignored.TryGetValue(typeof(TComplexType), out ignored))
                model.Ignored[typeof(TComplexType)] = ignored = new HashSet<string>();
            ignored.Add(((MemberExpression)propertyExpression.Body).Member.Name);
        }
    }
}

namespace System.Web.Http.OData.Routing
{
    public class ODataModel
    {
        internal readonly Dictionary<string, Type> EntitySets = new Dictionary<string, Type>();
        internal readonly Dictionary<Type, HashSet<string>> Ignored = new Dictionary<Type, HashSet<string>>();
    }
}
