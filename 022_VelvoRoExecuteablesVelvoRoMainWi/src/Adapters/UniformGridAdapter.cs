/*
 * Hosts a Prism region inside a UniformGrid by subscribing to the region's Views collection and
 * mirroring each added or removed view as a child of the grid. CreateRegion supplies an
 * AllActiveRegion, so every view placed in the region counts as active. Views already in the
 * region when Adapt runs are not copied; only later changes reach the grid.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls.Primitives;
using Prism.Regions;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.Adapters
{
    public class UniformGridAdapter : RegionAdapterBase<UniformGrid>
    {
        public UniformGridAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, UniformGrid regionTarget)
        {
            region.Views.CollectionChanged += (sender, args) =>
            {
                // Only Add and Remove are mirrored, so Reset, Replace and Move leave the grid's
                // children unchanged. Each item is cast to FrameworkElement by the foreach, and
                // any other view type throws InvalidCastException.
                if (args.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (FrameworkElement item in args.NewItems)
                    {
                        regionTarget.Children.Add(item);
                    }
                }

                if (args.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (FrameworkElement item in args.OldItems)
                    {
                        regionTarget.Children.Remove(item);
                    }
                }
            };
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }
    }
}
