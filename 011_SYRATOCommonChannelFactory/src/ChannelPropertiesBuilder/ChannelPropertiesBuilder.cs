/*
 * Starts a staged builder for ChannelProperties: each step adds a deferred property assignment to
 * one shared action list and returns the next stage, so the binding is always the first step
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Channels;
using SYRATO.CommonChannelFactorySettings_;

namespace SYRATO.CommonChannelFactory_.ChannelPropertiesBuilder
{
    public class ChannelPropertiesBuilder
    {
        /// <summary>
        /// Shared by reference with every later stage; a final Build replays it in insertion order.
        /// </summary>
        internal readonly List<Action<ChannelProperties>> _creatorActions;
        public static ChannelPropertiesBuilder CreateChannelPropertiesBuilder()
        {
            return new ChannelPropertiesBuilder();
        }

        private ChannelPropertiesBuilder()
        {
            this._creatorActions = new List<Action<ChannelProperties>>();
        }
        public ChannelPropertiesBuilderWithBinding WithBinding(Binding binding)
        {
            this._creatorActions.Add(channelProperties => channelProperties.Binding = binding);
            return new ChannelPropertiesBuilderWithBinding(this);
        }
    }
}
