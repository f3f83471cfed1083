// Stand-in for Prism.Regions, written from its callers in part 022: it records the views registered
// for a region name and the region adapter per control type. The main window places no region, so
// no view is created from these records.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Prism.Regions
{
    public interface IRegion
    {
        ObservableCollection<object> Views { get; }
    }

    public class Region : IRegion
    {
        public ObservableCollection<object> Views { get; } = new ObservableCollection<object>();
    }

    /// <summary>
    /// Every view added to this region is active.
    /// </summary>
    public class AllActiveRegion : Region
    {
    }

    public interface IRegionBehaviorFactory
    {
    }

    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
    }

    public interface IRegionAdapter
    {
    }

    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            RegionBehaviorFactory = regionBehaviorFactory;
        }

        public IRegionBehaviorFactory RegionBehaviorFactory { get; }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }

    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            _mappings.Add(controlType, adapter);
        }
    }

    public interface IRegionManager
    {
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }

    /// <summary>
    /// Keeps the view types registered per region name, for the region that shows them.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private readonly Dictionary<string, List<Type>> _registeredViews = new Dictionary<string, List<Type>>();

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (!_registeredViews.TryGetValue(regionName, out var viewTypes))
                _registeredViews[regionName] = viewTypes = new List<Type>();
            viewTypes.Add(viewType);
            return this;
        }
    }
}
