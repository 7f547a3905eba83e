// Shows the sprite only where the mask bound to texture slot 1 is opaque, the mask moved down by
// MaskOffset (texture coordinates); nothing shows outside the moved mask.
#extension GL_ARB_shading_language_420pack : require
uniform vec4 ps_uniforms_vec4[1];
#define MaskOffset ps_uniforms_vec4[0].x
uniform sampler2D ps_s0;
layout(binding = 1) uniform sampler2D ps_s1;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
    vec2 maskCoord = vec2(vTexCoord0.x, vTexCoord0.y - MaskOffset);
    float inside = step(0.0, maskCoord.y) * step(maskCoord.y, 1.0);
    float mask = texture2D(ps_s1, maskCoord).a * inside;
    gl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor * mask;
}
